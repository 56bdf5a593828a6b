/*
 * Pushes base64 bitmaps to tags through base stations using the SDK's Server singleton, and
 * reports each tag's outcome as a JSON object through the GetResult event. SendTags_T10/T40 parse
 * the input, ExcepTag splits it by tag ID distance, and ProPart builds one SendData packet per
 * station. Packets wait in queue_sendData, and the head packet's tags are copied into QUE_SEND. A
 * background thread drains QUE_SEND in batches of at most ten via DequeueSend and Send. The
 * handler that StartServe installs counts the returned results, raises GetResult, then continues
 * the queue according to WORK_MODE. All this state is static, so it is shared by every instance;
 * StartServe must succeed before results can arrive.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Rendalor.SDK;
using Rendalor.SDK.Core;
using Rendalor.SDK.Entity;
using Rendalor.SDK.Enum;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using Rendalor.SDK.Common.Imaging;
using System.Runtime.InteropServices;
using System.Collections;
using System.Text.RegularExpressions;
using System.Text;
using System.Threading;
using Font = Rendalor.SDK.Enum.Font;

namespace ESL_Com
{
    /// <summary>
    /// The fixed GUID gives the class a stable identity when it is exposed through COM interop;
    /// changing it changes the identity that registered clients use.
    /// </summary>
    [Guid("018CBD58-FA6B-41CF-93A2-DCA0A6BBB656")]
    public class SendService : ISendService, IResultEvent
    {
        /// <summary>
        /// Packets waiting per station; the head is the packet in flight and stays at the head
        /// until SendAgain dequeues it once its tags are all taken.
        /// </summary>
        public static Queue<SendData> queue_sendData = new Queue<SendData>();
        /// <summary>
        /// Holds result fragments of the form "station/tag":{...}, each with a trailing comma;
        /// ConvertjsonData clears it and GetAllTagResult wraps it in braces.
        /// </summary>
        public static StringBuilder sb_response = new StringBuilder();
        static bool IsSending = false;

        /// <summary>
        /// The tag list and station of the packet in flight; both are set together with
        /// SENDING_TIME_MODE just before SendData() is called.
        /// </summary>
        public static List<TagEntity> LST_TAG_ENTITY = new List<TagEntity>();
        public static String stationID = "";
        /// <summary>
        /// Tags of the current packet not yet sent; DequeueSend takes up to ten at a time, and
        /// SendAgain moves to the next packet only when it is empty.
        /// </summary>
        public static Queue<TagEntity> QUE_SEND = new Queue<TagEntity>();
        /// <summary>
        /// Results still expected for the last batch sent; Send sets it to the batch size, and the
        /// result handler lowers it by one per returned entry.
        /// </summary>
        private static int WAIT_FOR_RETURN = 0;
        /// <summary>
        /// Set by DequeueSend: 1 after a full batch of ten, 2 after the last, smaller batch; the
        /// result handler reads it to choose what runs next.
        /// </summary>
        public static int WORK_MODE = 0;
        /// <summary>
        /// 0 selects TimerMode.T10s and 1 selects T40s; it is copied into each new packet, while
        /// SENDING_TIME_MODE holds the value of the packet in flight and is read by Send.
        /// </summary>
        public static int sendTimeMode = 0;
        private static int SENDING_TIME_MODE = 0;
        /// <summary>
        /// Guards the queues and counters; Monitor locks are re-entrant, so SendData(sd) can call
        /// SendData() while already holding it.
        /// </summary>
        private static readonly object SEND_LOCK = new object();

        public event Del GetResult;
        public void OnGetResult(String str)
        {
            if (this.GetResult != null)
                this.GetResult(str);
        }
        public SendService() { }

        /// <summary>
        /// 开启服务
        /// </summary>
        /// <returns></returns>
        public Boolean StartServe()
        {
            bool b = false;
            // The result handler is attached only when the service starts successfully; if start
            // fails, nothing is subscribed and no results are reported.
            Result r = Server.Instance.StartService();
            if (r.Success)
            {
                b = true;
                // Turns each batch of results from the SDK into one JSON object keyed by
                // "station/tag"; a full battery maps to 100 and any other power level maps to 0.
                Server.Instance.ResultEventHandler += (obj, arg) =>                //基站基于墨水屏新品类版本后以上使用
                {
                    StringBuilder sb = new StringBuilder();
                    sb.Append("{");
                    foreach (ResultEntity entry in arg.ResultList)
                    {
                        String template = "";
                        //{ "5541/1A0022": { "status":"Ok","battery":0,"signal":-70},
                        if (entry.TagStatus.ToString() == "Success" || entry.TagStatus.ToString() == "success")
                        {
                            // Example: a successful entry for station 5541, tag 1A0022, full
                            // power, signal -70 gives
                            // "5541/1A0022":{"status":"Ok","battery":100,"signal":-70}.
                            if (entry.Power.ToString() == Power.Full.ToString())
                            {
                                template = "\"" + entry.StationId + "/" + entry.TagId + "\":{\"status\":\"Ok\",\"battery\":100,\"signal\":" + entry.Signal + "}";
                            }
                            else
                            {
                                template = "\"" + entry.StationId + "/" + entry.TagId + "\":{\"status\":\"Ok\",\"battery\":0,\"signal\":" + entry.Signal + "}";
                            }
                        }
                        else if (entry.TagStatus.ToString() == "Faild" || entry.TagStatus.ToString() == "faild")
                        {
                            if (entry.Power.ToString() == Power.Full.ToString())
                            {
                                template = "\"" + entry.StationId + "/" + entry.TagId + "\":{\"status\":\"Failed\",\"battery\":100,\"signal\":" + entry.Signal + "}";
                            }
                            else
                            {
                                template = "\"" + entry.StationId + "/" + entry.TagId + "\":{\"status\":\"Failed\",\"battery\":0,\"signal\":" + entry.Signal + "}";
                            }
                        }
                        else
                        {
                            if (entry.Power.ToString() == Power.Full.ToString())
                            {
                                template = "\"" + entry.StationId + "/" + entry.TagId + "\":{\"status\":\"" + entry.TagStatus + "\",\"battery\":100,\"signal\":" + entry.Signal + "}";
                            }
                            else
                            {
                                template = "\"" + entry.StationId + "/" + entry.TagId + "\":{\"status\":\"" + entry.TagStatus + "\",\"battery\":0,\"signal\":" + entry.Signal + "}";
                            }
                        }
                        // Each fragment gets a trailing comma, which the Substring call below cuts
                        // off the final one; an empty ResultList leaves only "{", so the event
                        // then receives "}".
                        sb.Append(template + ",");
                        // Each returned entry lowers the count of awaited results; clamping at
                        // zero keeps extra results from driving it negative, which would keep
                        // DequeueSend waiting until its timeout.
                        lock (SEND_LOCK)
                        {
                            WAIT_FOR_RETURN--;
                            if (WAIT_FOR_RETURN <= 0) WAIT_FOR_RETURN = 0;
                        }
                    }
                    // Subscribers get the results before the next batch is started below.
                    OnGetResult(sb.ToString().Substring(0, sb.ToString().Length - 1) + "}");
                    #region 指派发送
                    // After a 1.6 s pause the queue moves on; any exception is swallowed so it
                    // does not escape into the SDK's event raising.
                    try
                    {
                        //此处进行再次发包操作，将集合中项取出发送
                        System.Threading.Thread.Sleep(1600);
                        // Mode 0 (the initial value) copies LST_TAG_ENTITY into QUE_SEND again and
                        // starts a new sending thread. Modes 1 and 2 call SendAgain, which
                        // advances to the next packet only if QUE_SEND is already empty; otherwise
                        // the running SendStatus loop sends the next batch.
                        switch (WORK_MODE)
                        {
                            case 0:
                                this.SendData();
                                break;
                            case 1:
                                SendAgain();
                                break;
                            case 2:
                                SendAgain();
                                break;
                        }
                    }
                    catch (Exception)
                    { }
                    #endregion

                };
            }
            else
            {
                b = false;
            }
            return b;
        }
        /// <summary>
        /// 判断基站是否在线
        /// </summary>
        /// <param name="stationId">基站号</param>
        /// <returns>true    OR   false</returns>
        public Boolean IsOnLine(String stationID)
        {
            // True only when the SDK lists the station among the online stations.
            return Server.Instance.GetOnlineStationList.Contains(stationID);
        }
        /// <summary>
        /// 发送数据(该方法已不再使用)
        /// { "Station": "1C05", "TagId": "1C0525", "Bitmap": "data:image/bmp;base64,xxxxxxxxxxxxxxxx"  }
        /// </summary>
        /// <param name="json"></param>
        /// <returns>OK Or Fail</returns>
        public String SetData(String json)
        {
            String returnStr = "";
            String station = "";
            // Matches objects whose Station, TagId and Bitmap keys appear in that order, ignoring
            // case; the Bitmap value stops at the first quote or closing brace.
            Regex regex = new Regex("\"Station\"\\s*:\\s*\"(?'Station'[^\"]*)\"\\s*,\\s*\"TagId\"\\s*:\\s*\"(?'TagId'[^\"]*)\"\\s*,\\s*\"Bitmap\"\\s*:\\s*\"(?'Bitmap'[^\"}]*)\"", RegexOptions.IgnoreCase);
            if (regex.IsMatch(json))
            {
                List<TagEntity> ListTagEntity = new List<TagEntity>();
                MatchCollection ms = regex.Matches(json);
                StringBuilder jsonReturn = new StringBuilder();
                foreach (Match m in ms)
                {
                    // Each match overwrites station, so all tags go to the station of the last
                    // match.
                    station = m.Groups["Station"].Value.Replace("\"", "");
                    string tagId = m.Groups["TagId"].Value.Replace("\"", "");
                    string bmp = m.Groups["Bitmap"].Value.Replace("\"", "");
                    Bitmap bit = GetBitFromBase64(bmp);
                    TagEntity tagEntity = new TagEntity()
                    {
                        TagId = tagId,
                        Pattern = Pattern.UpdatedPattern,
                        DataList = new List<DataEntity>()
                        {
                            new DataEntity
                            {
                                // The bitmap is converted into tag data that is drawn from
                                // position (2,2).
                                Data = ImageReader.GetImageData(0,bit),
                                Feild =Feild.Text, 
                                Font = Font.f12px,
                                X = 2,//起始坐标X
                                Y = 2//起始坐标Y
                            }
                        },
                        TagType = 0
                    };
                    ListTagEntity.Add(tagEntity);
                    // Once its data has been extracted, the bitmap is no longer needed and is
                    // released.
                    bit.Dispose();
                }
                // The SDK needs two steps: SetData stages the tags for the station, then Process
                // sends them; a failure in either step returns "fail".
                Result setResult = Server.Instance.SetData(station, ListTagEntity, ProtocolType.Pixel, TimerMode.T10s);
                if (setResult.Success)
                {
                    Result processResult = Server.Instance.Process();
                    if (processResult.Success)
                    {
                        returnStr = "ok";
                    }
                    else
                    {
                        returnStr = "fail";
                    }
                }
                else
                {
                    returnStr = "fail";
                }
            }
            else
            {
                returnStr = "fail";
            }
            return returnStr;
        }
        /// <summary>
        /// 发送数据  T10
        /// {"5E38/007554":{"Bitmap":"------data:image/bmp;base64--------"},"5E38/007550":{"Bitmap":"------data:image/bmp;base64--------"},"5E38/0076BA":{"Bitmap":"------data:image/bmp;base64--------"}}
        /// </summary>
        /// <param name="json"></param>
        /// <returns></returns>
        public String SendLabels_T10(String json)
        {
            String returnStr = "";
            // Backslashes are removed so that escaped quotes in the input become plain quotes
            // before the manual split.
            json = json.Replace(@"\", "");
            // The parse splits on commas and colons, so each entry must contain no comma or colon
            // of its own beyond the JSON separators.
            String[] entrys = json.Split(',');
            List<TagEntity> ListTagEntity = new List<TagEntity>();
            HashSet<String> hs_Station = new HashSet<String>();
            String sta = "";
            foreach (String param in entrys)
            {
                // Example: the entry {"5E38/007554":{"Bitmap":"AAAA"} splits on ':' into
                // {"5E38/007554", {"Bitmap" and "AAAA"}. The station is the text after the first
                // quote of {"5E38, giving 5E38; the tag is 007554" up to its last quote, giving
                // 007554; the bitmap lies between the quotes of "AAAA"}.
                String[] keys = param.Split(':');
                String key = keys[0];
                String[] csn = key.Split('/');
                int start = csn[0].IndexOf("\"") + 1;
                int end = csn[0].Length;
                sta = (csn[0].Substring(start, end - start));
                String tagId = csn[1].Substring(0, csn[1].LastIndexOf("\""));
                start = keys[2].IndexOf("\"") + 1;
                end = keys[2].LastIndexOf("\"");
                String bmp = (keys[2].Substring(start, end - start));
                Bitmap bit = GetBitFromBase64(bmp);
                hs_Station.Add(sta);
                TagEntity tagEntity = new TagEntity()
                {
                    TagId = tagId,
                    Pattern = Pattern.UpdatedPattern,
                    DataList = new List<DataEntity>()
                        {
                            new DataEntity
                            {
                                Data = ImageReader.GetImageData(0,bit),
                                Feild =Feild.Text,
                                Font = Font.f12px,
                                X = 2,//起始坐标X
                                Y = 2//起始坐标Y
                            }
                        },
                    TagType = 0
                };
                ListTagEntity.Add(tagEntity);
                bit.Dispose();
            }
            // All entries must name one station, because a single SetData call covers one station;
            // the error text is itself a JSON result.
            if (hs_Station.Count > 1) throw new Exception("{\"result\":\"The same package can not have other station!\"}");

            // With one station in the set, sta, taken from the last entry, is that station.
            Result setResult = Server.Instance.SetData(sta, ListTagEntity, ProtocolType.Pixel, TimerMode.T10s);
            if (setResult.Success)
            {
                Result processResult = Server.Instance.Process();
                if (processResult.Success)
                {
                    returnStr = "{\"result\":\"Success\"}";
                }
                else
                {
                    returnStr = "{\"result\":\"Faile\"}";
                }
            }
            else
            {
                returnStr = "{\"result\":\"Faile\"}";
            }
            return returnStr;
        }
        /// <summary>
        /// 发送数据  T40
        /// {"5E38/007554":{"Bitmap":"------data:image/bmp;base64--------"},"5E38/007550":{"Bitmap":"------data:image/bmp;base64--------"},"5E38/0076BA":{"Bitmap":"------data:image/bmp;base64--------"}}
        /// </summary>
        /// <param name="json"></param>
        /// <returns></returns>
        public String SendLabels_T40(String json)
        {
            String returnStr = "";
            json = json.Replace(@"\", "");
            String[] entrys = json.Split(',');
            List<TagEntity> ListTagEntity = new List<TagEntity>();
            HashSet<String> hs_Station = new HashSet<String>();
            String sta = "";
            foreach (String param in entrys)
            {
                String[] keys = param.Split(':');
                String key = keys[0];
                String[] csn = key.Split('/');
                int start = csn[0].IndexOf("\"") + 1;
                int end = csn[0].Length;
                sta = (csn[0].Substring(start, end - start));
                String tagId = csn[1].Substring(0, csn[1].LastIndexOf("\""));
                start = keys[2].IndexOf("\"") + 1;
                end = keys[2].LastIndexOf("\"");
                String bmp = (keys[2].Substring(start, end - start));
                Bitmap bit = GetBitFromBase64(bmp);
                hs_Station.Add(sta);
                TagEntity tagEntity = new TagEntity()
                {
                    TagId = tagId,
                    Pattern = Pattern.UpdatedPattern,
                    DataList = new List<DataEntity>()
                        {
                            new DataEntity
                            {
                                Data = ImageReader.GetImageData(0,bit),
                                Feild =Feild.Text,
                                Font = Font.f12px,
                                X = 2,//起始坐标X
                                Y = 2//起始坐标Y
                            }
                        },
                    TagType = 0
                };
                ListTagEntity.Add(tagEntity);
                bit.Dispose();
            }
            if (hs_Station.Count > 1) throw new Exception("{\"result\":\"The same package can not have other station!\"}");

            // This step alone differs from SendLabels_T10: the tags are staged with
            // TimerMode.T40s.
            Result setResult = Server.Instance.SetData(sta, ListTagEntity, ProtocolType.Pixel, TimerMode.T40s);
            if (setResult.Success)
            {
                Result processResult = Server.Instance.Process();
                if (processResult.Success)
                {
                    returnStr = "{\"result\":\"Success\"}";
                }
                else
                {
                    returnStr = "{\"result\":\"Faile\"}";
                }
            }
            else
            {
                returnStr = "{\"result\":\"Faile\"}";
            }
            return returnStr;
        }
        /// <summary>
        /// 根据Base64字符串取图片
        /// </summary>
        /// <param name="pic"></param>
        /// <returns></returns>
        public System.Drawing.Bitmap GetBitFromBase64(String pic)
        {
            // Throws FormatException for text that is not valid base64, so a data-URI prefix must
            // already be stripped.
            byte[] bytedata = System.Convert.FromBase64String(pic);
            MemoryStream stream = new System.IO.MemoryStream(bytedata, 0, bytedata.Length);
            stream.Write(bytedata, 0, bytedata.Length);
            //转换成图片，复制一份，使位图不依赖已关闭的流
            System.Drawing.Bitmap bitmap;
            // Disposing the stream-backed source only after the copy is made lets the stream be
            // closed; the caller owns the returned bitmap and must dispose it.
            using (System.Drawing.Bitmap source = new System.Drawing.Bitmap(stream)) bitmap = new System.Drawing.Bitmap(source);
            stream.Close();
            return bitmap;
        }
        /// <summary>
        /// 将图片转换成Base64编码文本
        /// </summary>
        /// <returns></returns>
        public String GetBase64FromBit(Bitmap bmp)
        {
            MemoryStream ms = new System.IO.MemoryStream();
            // Save leaves the stream positioned at its end, so the position is reset to 0 before
            // the bytes are read back.
            bmp.Save(ms, ImageFormat.Bmp);
            byte[] arr = new byte[ms.Length];
            ms.Position = 0;
            ms.Read(arr, 0, (int)ms.Length);
            ms.Close();
            return System.Convert.ToBase64String(arr);
        }
        /// <summary>
        /// Adds a result fragment shaped like the handler's; power and signal are inserted without
        /// quotes, so they must be numeric text, such as "0" and "-255" for unreachable tags.
        /// </summary>
        public void GetResponseJson(String station, String tagid, String status, String power, String signal)
        {
            //{ "5541/1A0022": { "status":"Ok","battery":0,"signal":-70},
            String template = "\"" + station + "/" + tagid + "\":{\"status\":\"" + status + "\",\"battery\":" + power + ",\"signal\":" + signal + "}";
            SendService.sb_response.Append(template + ",");
        }
        public String GetAllTagResult()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("{");
            sb.Append(SendService.sb_response.ToString());
            // TrimEnd drops the last fragment's comma; with no fragments the result is "{}".
            return sb.ToString().TrimEnd(',') + "}";
        }
        public string SendTags_T10(string json)
        {
            // The mode is set before parsing so that every packet ProPart builds carries it. "Ok"
            // means only that parsing and queueing did not throw; tag outcomes arrive later
            // through GetResult.
            sendTimeMode = 0;
            try
            {
                this.ConvertjsonData(json);
                return "{\"result\":\"Ok\"}";
            }
            catch
            {
                return "{\"result\":\"Failed\"}";
            }
        }
        public string SendTags_T40(string json)
        {
            sendTimeMode = 1;
            try
            {
                this.ConvertjsonData(json);
                return "{\"result\":\"Ok\"}";
            }
            catch
            {
                return "{\"result\":\"Failed\"}";
            }
        }
        /// <summary>
        /// 把json格式文本转换成数据类型
        /// </summary>
        /// <param name="json"></param>
        public void ConvertjsonData(string json)
        {
            // Resets the collected results, so a later GetAllTagResult reports only tags from this
            // call.
            SendService.sb_response.Clear();//清空返回标签结果的内存数组
            List<jsonData> tagList = new List<jsonData>();
            json = json.Replace(@"\", "");
            String[] entrys = json.Split(',');
            HashSet<String> hs_Station = new HashSet<String>();
            foreach (string str in entrys)
            {
                jsonData jsonobj = new jsonData();
                String[] strs = str.Split(':');
                string header = strs[0];
                string[] ids = header.Split('/');
                int start = ids[0].IndexOf("\"") + 1;
                int end = ids[0].Length;
                string sta = ids[0].Substring(start, end - start);
                jsonobj.Station = sta;//基站

                jsonobj.TagId = ids[1].Substring(0, ids[1].LastIndexOf("\""));//标签ID

                // Same entry layout as in SendLabels_T10: the bitmap is the text between the first
                // and last quote of the third colon-separated part.
                start = strs[2].IndexOf("\"") + 1;
                end = strs[2].LastIndexOf("\"");
                string bmpStr = strs[2].Substring(start, end - start);

                // The bitmaps stay undisposed until ProPart has converted them.
                Bitmap bit = GetBitFromBase64(bmpStr);
                jsonobj.Bmp = bit;//标签数据位图

                hs_Station.Add(sta);//存储基站数值
                tagList.Add(jsonobj);
            }
            // ExcepTag reads taglist[0], so it must not be reached with an empty list.
            if (tagList.Count < 1) return;
            // Index 0 holds the tags near the first tag's ID and index 1 the rest; ProPart handles
            // the leftovers recursively.
            List<List<jsonData>> list_all = ExcepTag(tagList);
            ProPart(list_all, hs_Station);
        }
        /// <summary>
        /// 把集合按基站分区
        /// </summary>
        /// <param name="list_all">标签ID列表</param>
        public void ProPart(List<List<jsonData>> list_all, HashSet<String> hs_Station)
        {
            // One packet is built per station, using only tags in the near group; a station with
            // no tags there produces an empty packet, which SendData records nothing for and does
            // not queue.
            foreach (string stationId in hs_Station)
            {
                List<TagEntity> ListTagEntity = new List<TagEntity>();
                foreach (jsonData jd in list_all[0])
                {
                    if (jd.Station == stationId)
                    {
                        TagEntity tagEntity = new TagEntity()
                        {
                            TagId = jd.TagId,
                            Pattern = Pattern.UpdatedPattern,
                            DataList = new List<DataEntity>()
                        {
                            new DataEntity
                            {
                                Data = ImageReader.GetImageData(0,jd.Bmp),
                                Feild =Feild.Text,
                                Font = Font.f12px,
                                X = 2,//起始坐标X
                                Y = 2//起始坐标Y
                            }
                        },
                            TagType = 0
                        };
                        ListTagEntity.Add(tagEntity);
                        // The bitmap is released right after its data is extracted, so each
                        // jsonData is converted once.
                        jd.Bmp.Dispose();
                    }
                }
                SendData sd = new SendData();
                sd.TagEntity = ListTagEntity;
                sd.Station = stationId;
                sd.SendTimeMode = sendTimeMode;
                this.SendData(sd);
            }
            // The leftovers are split again around their own first tag; each pass removes at least
            // that tag, so the recursion ends.
            if (list_all[1].Count > 0)
            {
                ProPart(ExcepTag(list_all[1]), hs_Station);
            }
            else
            {
                //发送结束后通知返回信息
                System.Threading.Thread.Sleep(1000);
                if (queue_sendData.Count <= 0)
                {
                    OnGetResult(this.GetAllTagResult());
                }
            }
        }
        /// <summary>
        /// 编码转码
        /// </summary>
        /// <param name="sd"></param>
        public void SendData(SendData sd)
        {
            // Tags for an offline station are recorded as Failed with battery 0 and signal -255,
            // and nothing is queued.
            if (!IsOnLine(sd.Station))
            {
                foreach (TagEntity te in sd.TagEntity)
                {
                    GetResponseJson(sd.Station, te.TagId, "Failed", "0", "-255");
                }
            }
            else if (sd.TagEntity != null && sd.Station != null && sd.TagEntity.Count > 0)
            {
                // If the packet just enqueued is the only one, nothing is in flight, so it becomes
                // the current packet and sending starts now; otherwise SendAgain starts it later.
                lock (SEND_LOCK)
                {
                    queue_sendData.Enqueue(sd);
                    if (queue_sendData.Count <= 1)
                    {
                        LST_TAG_ENTITY = sd.TagEntity;
                        stationID = sd.Station;
                        SENDING_TIME_MODE = sd.SendTimeMode;
                        this.SendData();
                    }
                }
            }
        }
        public void SendData()
        {
            lock (SEND_LOCK)
            {
                // The current packet's tags are added to QUE_SEND under the lock so that
                // DequeueSend cannot take from it at the same time.
                foreach (TagEntity te in LST_TAG_ENTITY)
                {
                    QUE_SEND.Enqueue(te);
                }
            }
            // Sending runs on a background thread so the caller is not held up by its waits, and
            // the thread does not keep the process alive.
            Thread th = new Thread(() => SendStatus(LST_TAG_ENTITY));
            th.IsBackground = true;
            th.Start();
        }
        /// <summary>
        /// 状态检测，数据出列发送
        /// </summary>
        /// <param name="tagEntityLst"></param>
        public void SendStatus(List<TagEntity> tagEntityLst)
        {
            // Each pass sends one batch for whichever station is current at that moment, then
            // pauses one second; the loop ends once QUE_SEND is empty.
            while (true)
            {
                if (QUE_SEND.Count <= 0) break;
                DequeueSend(stationID);
                System.Threading.Thread.Sleep(1000);
            }
        }
        /// <summary>
        /// 标签数据队列出列
        /// </summary>
        public void DequeueSend(String stationId)
        {
            int i = 0;
            // Waits until the previous batch's results are all counted, or gives up after 120 ×
            // 667 ms ≈ 80 s and sends anyway.
            while (WAIT_FOR_RETURN != 0 && i < 120)//120  80秒延时
            {
                i++;
                System.Threading.Thread.Sleep(667);//标签返回结果检测 WAIT_FOR_RETURN
            }

            List<TagEntity> list = new List<TagEntity>();
            while (true)
            {
                TagEntity te;
                lock (SEND_LOCK)
                {
                    // Taking tags under the lock keeps this from racing with SendData() adding to
                    // the queue.
                    if (QUE_SEND.Count == 0) break;
                    te = QUE_SEND.Dequeue();
                }
                list.Add(te);
                // Example: 23 queued tags go out as 10, 10 and 3; the first two calls set
                // WORK_MODE 1 and return early, and the last sends the remainder and sets 2.
                if (list.Count == 10)
                {
                    WAIT_FOR_RETURN = list.Count;
                    Send(stationId, list);
                    WORK_MODE = 1;
                    return;
                }
            }
            Send(stationId, list);
            WORK_MODE = 2;
        }
        /// <summary>
        /// 发包
        /// </summary>
        public void Send(String stationId, List<TagEntity> lstEntity)
        {
            try
            {
                int i = 0;
                while (true)
                {
                    // While the station is busy, waits one second at a time; after six waits,
                    // about 6 s, it sends regardless.
                    if (Server.Instance.GetWorkingStationList.Contains(stationId))
                    {
                        if (i > 5)
                        {
                            break;
                        }
                        i++;
                        Thread.Sleep(1000);
                    }
                    else
                        break;
                }

                Result r;
                // The timer mode comes from the packet in flight, not from the last SendTags_*
                // call.
                if (SENDING_TIME_MODE == 1)
                    r = Server.Instance.SetData(stationId, lstEntity, ProtocolType.Pixel, TimerMode.T40s);
                else
                    r = Server.Instance.SetData(stationId, lstEntity, ProtocolType.Pixel, TimerMode.T10s);
                if (r.Success)
                {
                    // The count is set before Process so that results arriving immediately are
                    // counted against this batch.
                    WAIT_FOR_RETURN = lstEntity.Count;
                    r = Server.Instance.Process();
                    // If Process or SetData fails, or an exception is thrown, every tag in the
                    // batch is recorded as Failed and SendAgain tries to move to the next packet.
                    if (!r.Success)
                    {
                        WAIT_FOR_RETURN = 0;
                        foreach (TagEntity te in lstEntity)
                        {
                            GetResponseJson(stationId, te.TagId, "Failed", "0", "-255");
                        }
                        SendAgain();
                    }
                }
                else
                {
                    WAIT_FOR_RETURN = 0;
                    foreach (TagEntity te in lstEntity)
                    {
                        GetResponseJson(stationId, te.TagId, "Failed", "0", "-255");
                    }
                    SendAgain();
                }
            }
            catch (Exception)
            {
                WAIT_FOR_RETURN = 0;
                foreach (TagEntity te in lstEntity)
                {
                    GetResponseJson(stationId, te.TagId, "Failed", "0", "-255");
                }
                SendAgain();
            }
        }
        public void SendAgain()
        {
            lock (SEND_LOCK)
            {
                // Moves on only when all tags of the current packet have been taken; the finished
                // head is dequeued, and the next packet is peeked rather than dequeued so it stays
                // at the head while in flight.
                if (QUE_SEND.Count <= 0)
                {
                    //调用发送下一个基站数据包方法
                    if (queue_sendData.Count > 0)
                    {
                        queue_sendData.Dequeue();
                        if (queue_sendData.Count > 0)
                        {
                            Thread.Sleep(1000);
                            SendData sd = queue_sendData.Peek();
                            LST_TAG_ENTITY = sd.TagEntity;
                            stationID = sd.Station;
                            SENDING_TIME_MODE = sd.SendTimeMode;
                            this.SendData();
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 找出有问题的数据，进行重新分组
        /// </summary>
        /// <param name="taglist"></param>
        /// <returns></returns>
        public List<List<jsonData>> ExcepTag(List<jsonData> taglist)
        {
            List<List<jsonData>> List_ResultData = new List<List<jsonData>>();
            List<jsonData> taglist_all = new List<jsonData>();
            List<jsonData> taglist_ex = new List<jsonData>();
            // The first tag is the anchor; every other tag is compared with it by its hexadecimal
            // ID.
            jsonData tempData = taglist[0];
            taglist_all.Add(tempData);
            for (int i = 1; i < taglist.Count; i++)
            {
                // Example: anchor 007554 is 30036; 0076BA is 30394, a difference of 358, so it
                // stays; 1A0022 is 1703970, a difference ≥ 65535, so it goes to the second list. A
                // non-hex ID throws FormatException, which SendTags_* report as Failed.
                if (Math.Abs(Convert.ToInt32(tempData.TagId, 16) - Convert.ToInt32(taglist[i].TagId, 16)) >= 65535)
                {
                    taglist_ex.Add(taglist[i]);
                }
                else
                {
                    taglist_all.Add(taglist[i]);
                }
            }
            // The first list always contains the anchor; the second may be empty, which ends
            // ProPart's recursion.
            List_ResultData.Add(taglist_all);//标排除异常标签
            List_ResultData.Add(taglist_ex);//异常标签列表
            return List_ResultData;
        }
    }
}
