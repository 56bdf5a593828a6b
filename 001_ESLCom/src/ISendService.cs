/*
 * Declares the COM-visible contract of the label service: starting it, checking whether a station
 * is online, taking JSON updates, grouping them into per-station queues, sending, resending and
 * reading back tag status, plus base64 conversion of bitmaps. Most methods take and return plain
 * strings. The nested list returned by ExcepTag has the same shape as the first argument of
 * ProPart. The interface fixes signatures only and does not enforce any order of calls.
 */
using Rendalor.SDK.Entity;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;

namespace ESL_Com
{
    /// <summary>
    /// A fixed Guid gives the interface a stable COM identity, and clients bound to it depend on
    /// this value and on the member layout.
    /// </summary>
    [Guid("C218B23A-CC2F-4A68-9EBF-74214175BDD3")]
    public interface ISendService
    {
        /// <summary>
        /// 启动成功后返回true
        /// </summary>
        bool StartServe();
        /// <summary>
        /// 订阅回调方法
        /// </summary>
        void OnGetResult(string e);
        /// <summary>
        /// 判断基站是否在线
        /// </summary>
        bool IsOnLine(string stationID);
        /// <summary>
        /// 发送到服务器
        /// </summary>
        string SetData(string json);
        /// <summary>
        /// 将base64字符串解析转bitmap
        /// </summary>
        Bitmap GetBitFromBase64(string pic);
        /// <summary>
        /// bmp文件转base64字符串
        /// </summary>
        string GetBase64FromBit(Bitmap bmp);
        /// <summary>
        /// 发送电子标签T10
        /// </summary>
        string SendLabels_T10(string json);
        /// <summary>
        /// 发送电子标签T40
        /// </summary>
        string SendLabels_T40(string json);

        /// <summary>
        /// 发送标签T10
        /// </summary>
        string SendTags_T10(string json);

        /// <summary>
        /// 发送标签T40
        /// </summary>
        string SendTags_T40(string json);
        /// <summary>
        /// 将jsonData转换成json 格式传输
        /// </summary>
        void ConvertjsonData(string json);
        /// <summary>
        /// 获取所有标签状态
        /// </summary>
        string GetAllTagResult();
        /// <summary>
        /// 获取返回的data中的信息
        /// </summary>
        void GetResponseJson(string station, string tagid, string status, string power, string signal);

      
        /// <summary>
        /// 将线程发送到各基站队列
        /// </summary>
        void ProPart(List<List<jsonData>> list_all, HashSet<string> hs_Station);
        /// <summary>
        /// 发送队列里的数据到基站
        /// </summary>
        void SendData(SendData sd);
        /// <summary>
        /// 发送队列中的数据
        /// </summary>
        void SendData( );
       
        /// <summary>
        /// 发送获取状态命令
        /// </summary>
        /// <param name="tagEntityLst">标签列表实体</param>
        void SendStatus(List<TagEntity> tagEntityLst);

        /// <summary>
        /// 出队
        /// </summary>
        void DequeueSend(string stationId);
        /// <summary>
        /// 向基站发送数据
        /// </summary>
        /// <param name="stationId">基站编号</param>
        /// <param name="lstEntity">标签列表实体</param>
        void Send(string stationId, List<TagEntity> lstEntity);

        /// <summary>
        /// 重新发送
        /// </summary>
        void SendAgain();

        /// <summary>
        /// Takes a flat list of jsonData and returns a list of lists, the same nested shape that
        /// ProPart accepts together with its set of station ids.
        /// </summary>
        List<List<jsonData>> ExcepTag(List<jsonData> taglist);
    }
}
