/*
 * Keeps one shared server that turns tag requests into packed protocol strings, parks each string
 * in a cache entry for its station, sends it on request and reports the station's reply back to
 * callers. The SetData, display-id, find, frosted, restore, Wakeup, Sleep, SetWrork and SetSleep
 * paths only build data through PackService, cache it under HALWORKING and remember the station in
 * StationId. A later Process call reads that entry and passes it to the station client's
 * UpdateReq. The two SetWakeUpTime methods do both steps themselves. When the client raises its
 * update-response event, ReceiveData parses the reply, raises ResultEvent with the cached Work
 * kind and ExtData, and then drops the cache entry. StartService has to bring up the StationServer
 * listener before any station can register or answer.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using Rendalor.SDK.ApService;
using Rendalor.SDK.Common.Cache;
using Rendalor.SDK.Common.Logging;
using Rendalor.SDK.Data.Digit;
using Rendalor.SDK.Data.Pack;
using Rendalor.SDK.Data.Pack.Impl;
using Rendalor.SDK.Data.Payload;
using Rendalor.SDK.Data.Payload.Digit;
using Rendalor.SDK.Data.Payload.Segment;
using Rendalor.SDK.Data.Payload.Wakeup;
using Rendalor.SDK.Data.Segment;
using Rendalor.SDK.Data.TagResult;
using Rendalor.SDK.Data.TagResult.Impl;
using Rendalor.SDK.Data.Wakeup;
using Rendalor.SDK.Entity;
using Rendalor.SDK.Enum;
using Rendalor.SDK.Event;
using Rendalor.SDK.Exceptions;
using Rendalor.SDK.Factory;

namespace Rendalor.SDK.Core
{
    /// <summary>
    /// Server service
    /// </summary>
    public sealed class Server : IServer, IProcessData
    {
        #region Property

        #region Field

        private const string EXTDATA = "EXTDATA";
        /// <summary>
        /// Cache region for pending work. SetCache stores a Data entry here, and
        /// GetCache/RemoveCache look it up by station id, both when sending in Process and when a
        /// reply arrives in ReceiveData.
        /// </summary>
        private const string HALWORKING = "HALWORKING";
        private readonly ICacheManager _cacheManager;
        private readonly ServerCached _serverCached;
        private readonly StationServer _stationServer;
        /// <summary>
        /// Default bind address and port that the parameterless StartService passes to
        /// StationServer.Init.
        /// </summary>
        private const string IP = "0.0.0.0";
        private const uint PORT = 1234;
        /// <summary>
        /// X, Y and text of the one DataEntity that GetTagEntities gives every tag for the
        /// display-id, find, frosted and restore commands. These commands carry no content of their
        /// own.
        /// </summary>
        private const uint PLACE_X = 1;
        private const uint PLACE_Y = 1;
        private const string PLACE_DATA = "0";
        /// <summary>
        /// Lock object used only by the Instance getter. It ensures that concurrent first calls
        /// construct a single Server.
        /// </summary>
        private static readonly object LockHelper = new object();
        /// <summary>
        /// Volatile, so a thread taking the unlocked fast path in Instance sees the reference only
        /// after the constructor has stored it.
        /// </summary>
        private volatile static Server _instance;
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #endregion Field

        #region Accessor

        /// <summary>
        /// To the current class instance
        /// </summary>
        public static Server Instance
        {
            // Double-checked creation. The first null test avoids the lock once the instance
            // exists. The second test, inside the lock, stops a thread that waited on the lock
            // from building a second Server after another thread has already created one.
            get
            {
                if (null != _instance)
                    return _instance;

                lock (LockHelper)
                {
                    if (null != _instance)
                        return _instance;

                    // Each Server gets its own in-memory cache manager. Pending work lives only in
                    // this process and is lost when it ends.
                    var cacheManager = new MemoryCacheManager();
                    _instance = new Server(cacheManager);
                }
                return _instance;
            }
        }

        /// <summary>
        /// Get all off-line AP station
        /// </summary>
        /// <returns></returns>
        public IList<StationStatus> GetOfflineStatusList
        {
            get
            {
                // Read straight from the station client on every access. Nothing is cached in this
                // class.
                return _stationServer.Client.GetOfflineStatusList;
            }
        }

        /// <summary>
        /// Get all online AP station
        /// </summary>
        /// <returns></returns>
        public IList<string> GetOnlineStationList
        {
            get
            {
                // Online and working lists come from StationList rather than from this instance's
                // StationServer.
                return StationList.OnlineStationList;
            }
        }

        /// <summary>
        /// Get all working AP station
        /// </summary>
        /// <returns></returns>
        public IList<string> GetWorkingStationList
        {
            get
            {
                return StationList.WorkingStationList;
            }
        }

        /// <summary>
        /// Get or set ap station id.
        /// </summary>
        private string StationId { get; set; }

        #endregion Accessor

        #endregion Property

        #region Method

        #region Public method

        /// <summary>
        /// For broadcast without Id and extData
        /// </summary>
        /// <returns></returns>
        public Result Process()
        {
            // Passing null leaves any ExtData already on the cached work untouched, because
            // Process only assigns ExtData when the argument is non-null.
            return Process(null);
        }

        /// <summary>
        /// For broadcast without Id
        /// </summary>
        /// <param name="extdata">Global extension data</param>
        /// <returns></returns>
        public Result Process(object extdata)
        {
            try
            {
                var result = Result.Ok;
                // Process has nothing to send until one of the Set methods has succeeded and
                // stored a station id.
                if (string.IsNullOrEmpty(StationId))
                {
                    Log.Error("Station id is null");
                    return Result.InvalidStationId;
                }

                // Null when no Set call has cached work for this station, or when ReceiveData has
                // already removed the entry after the station answered.
                var work = _serverCached.GetCache(HALWORKING, StationId);
                if (work == null)
                {
                    Log.Error("Send data is null");
                    return Result.InvalidData;
                }

                // The ExtData is set on the work entry read from the cache. ReceiveData later puts
                // the ExtData of that cache entry into the ResultEventArgs, which lets callers
                // match a reply to the request.
                if (extdata != null)
                    work.ExtData = extdata;

                // The cache entry stays in place after sending. Only ReceiveData removes it, when
                // the station's response event arrives.
                var ret = _stationServer.Client.UpdateReq(work.StationId, work.SendData);
                // Maps UpdateReq codes: -1 gives UnregisteredStation, 1 gives InvalidStationId,
                // and any other value keeps Result.Ok. For example, a return of 0 reports Ok.
                switch (ret)
                {
                    case -1:
                        Log.Error("The station is not registered or does not exist");
                        result = Result.UnregisteredStation;
                        break;

                    case 1:
                        Log.Error("The station is not available or station is busy");
                        result = Result.InvalidStationId;
                        break;
                }
                return result;
            }
            catch (SdkException exception)
            {
                // Only SdkException is turned into Result.Fail. Any other exception type leaves
                // Process unhandled.
                Log.Error(string.Format("Internal error:{0}", exception));
                return Result.Fail;
            }
        }

        /// <summary>
        /// Set single display, example wakeup[3、Send]
        /// </summary>
        /// <param name="stationId"></param>
        /// <param name="tagEntityList"></param>
        /// <returns></returns>
        public Result Wakeup(string stationId, List<string> tagEntityList)
        {
            // Only builds and caches the wake-up data with timer 0. Nothing reaches the station
            // until Process is called.
            return SetDataTimer(stationId, tagEntityList, true);
        }

        /// <summary>
        /// Set single display sleep[2、Send]
        /// </summary>
        /// <param name="stationId"></param>
        /// <param name="tagEntityList"></param>
        /// <returns></returns>
        public Result Sleep(string stationId, List<string> tagEntityList)
        {
            // Same path as Wakeup but packs sleep data. It also waits for a later Process call.
            return SetDataTimer(stationId, tagEntityList, false);
        }

        /// <summary>
        /// Set single display with protocol and timer mode
        /// </summary>
        /// <param name="stationId"></param>
        /// <param name="tagEntityList"></param>
        /// <param name="protocolType"></param>
        /// <param name="timer"></param>
        /// <returns></returns>
        public Result SetData(string stationId, IList<TagEntity> tagEntityList, ProtocolType protocolType, TimerMode timer)
        {
            // With an explicit protocol and timer, the pack includes the station (includeStation
            // true) and isLower is false. The two-argument overload below uses the opposite pair
            // of flags with ASCII and T10s.
            return SetData(stationId, tagEntityList, Work.UpdateData, true, false, protocolType, timer);
        }

        /// <summary>
        /// Set single display
        /// </summary>
        /// <param name="stationId"></param>
        /// <param name="tagEntityList"></param>
        /// <returns></returns>
        public Result SetData(string stationId, IList<TagEntity> tagEntityList)
        {
            //default param(protocolType is ASCII and timerMode is T10s)
            return SetData(stationId, tagEntityList, Work.UpdateData, false, true, ProtocolType.ASCII, TimerMode.T10s);
        }

        /// <summary>
        /// Set single display
        /// </summary>
        /// <param name="stationId"></param>
        /// <param name="tagEntity"></param>
        /// <returns></returns>
        public Result SetData(string stationId, TagEntity tagEntity)
        {
            // Wraps the single tag in a list so it takes the same path as the list overload, with
            // its default protocol and timer.
            var tagEntityList = new List<TagEntity> { tagEntity };
            return SetData(stationId, tagEntityList);
        }

        /// <summary>
        /// Displaying ESL ID
        /// </summary>
        /// <param name="stationId"></param>
        /// <param name="tagIdList"></param>
        /// <returns></returns>
        public Result SetDisplayId(string stationId, IList<string> tagIdList)
        {
            // Each id becomes a TagEntity with the DisplayId pattern and one default data entry.
            // Work.DisplayId is cached, so the later result event reports that work kind.
            var tagEntityList = GetTagEntities(tagIdList, Pattern.DisplayId);
            return SetData(stationId, tagEntityList, Work.DisplayId, false, true);
        }

        /// <summary>
        /// Displaying ESL ID
        /// </summary>
        /// <param name="stationId"></param>
        /// <param name="tagId"></param>
        /// <returns></returns>
        public Result SetDisplayId(string stationId, string tagId)
        {
            var tagEntityList = new List<string> { tagId };
            return SetDisplayId(stationId, tagEntityList);
        }

        /// <summary>
        /// Searching for ESL
        /// </summary>
        /// <param name="stationId"></param>
        /// <param name="tagIdList"></param>
        /// <returns></returns>
        public Result SetFindTagId(string stationId, IList<string> tagIdList)
        {
            // Tags are built with Pattern.Count and cached as Work.FindTagId.
            var tagEntityList = GetTagEntities(tagIdList, Pattern.Count);
            return SetData(stationId, tagEntityList, Work.FindTagId, false, true);
        }

        /// <summary>
        /// Searching for ESL
        /// </summary>
        /// <param name="stationId"></param>
        /// <param name="tagId"></param>
        /// <returns></returns>
        public Result SetFindTagId(string stationId, string tagId)
        {
            var tagEntityList = new List<string> { tagId };
            return SetFindTagId(stationId, tagEntityList);
        }

        /// <summary>
        /// Frosted ESL
        /// </summary>
        /// <param name="stationId"></param>
        /// <param name="tagIdList"></param>
        /// <returns></returns>
        public Result SetFrostedId(string stationId, IList<string> tagIdList)
        {
            // Goes through the two-argument SetData, so the cached work kind is UpdateData.
            // DisplayId, FindTagId and RestoreId each record their own Work value instead.
            var tagEntityList = GetTagEntities(tagIdList, Pattern.Frosted);
            // ReSharper disable once UseNamedArguments
            return SetData(stationId, tagEntityList);
        }

        /// <summary>
        /// Frosted ESL
        /// </summary>
        /// <param name="stationId"></param>
        /// <param name="tagId"></param>
        /// <returns></returns>
        public Result SetFrostedId(string stationId, string tagId)
        {
            var tagEntityList = new List<string> { tagId };
            return SetFrostedId(stationId, tagEntityList);
        }

        /// <summary>
        /// Restore ESL
        /// </summary>
        /// <param name="stationId"></param>
        /// <param name="tagId"></param>
        /// <returns></returns>
        public Result SetRestoreId(string stationId, string tagId)
        {
            var tagEntityList = new List<string> { tagId };
            return SetRestoreId(stationId, tagEntityList);
        }

        /// <summary>
        /// Restore ESL
        /// </summary>
        /// <param name="stationId"></param>
        /// <param name="tagIdList"></param>
        /// <returns></returns>
        public Result SetRestoreId(string stationId, IList<string> tagIdList)
        {
            var tagEntityList = GetTagEntities(tagIdList, Pattern.Restore);
            // Restore tags use Pattern.Restore and are cached as Work.RestoreId, with
            // includeStation false and isLower true.
            return SetData(stationId, tagEntityList, Work.RestoreId, false, true);
        }

        /// <summary>
        /// Set the E-paper to sleep, wake up at the appointed time
        /// </summary>
        /// <param name="stationId"></param>
        /// <param name="SetTime">Start display latest preheat time</param>
        /// <returns></returns>
        public Result SetWakeUpTimeEnd(string stationId, byte SetTime)
        {
            // Builds one wake-up entry carrying only the given SetTime, with UpdateStationId
            // false.
            var timeEntityList = new List<TimeEntity> 
            { 
                new TimeEntity { TagId = "000000", SetTime = SetTime, UpdateStationId = false } 
            };

            try
            {
                //Get package entity
                var sendData = GetSetWakeUpTime(stationId, Pattern.SetWakeUpTimeEnd, timeEntityList);

                //Set send data
                var setDataResult = SetData(stationId, new Data
                {
                    SendData = sendData,
                    StationId = stationId,
                    Work = Work.UpdateData,
                    Result = Result.Ok
                });

                // The private SetData returns true only when the packed string is non-empty. On
                // success this method stores the station and sends at once through Process, so the
                // caller gets the send result directly. An empty pack yields Result.Fail and
                // nothing is sent.
                if (setDataResult)
                {
                    StationId = stationId;
                    return Process();
                }
            }
            catch (SdkException exception)
            {
                // The caught SdkException is rethrown as a new SdkException whose message is the
                // full text of the original, including its stack trace.
                throw new SdkException(exception.ToString());
            }
            return Result.Fail;
        }

        /// <summary>
        /// E-paper to sleep, wake up at the appointed time
        /// </summary>
        /// <param name="stationId"></param>
        /// <param name="timeEntityList"></param>
        /// <returns></returns>
        public Result SetWakeUpTimeStart(string stationId, IList<TimeEntity> timeEntityList)
        {
            try
            {
                //Get package entity
                var sendData = GetSetWakeUpTime(stationId, Pattern.SetWakeUpTimeStart, timeEntityList);

                //Set send data
                var setDataResult = SetData(stationId, new Data
                {
                    SendData = sendData,
                    StationId = stationId,
                    Work = Work.UpdateData,
                    Result = Result.Ok
                });

                // Same flow as SetWakeUpTimeEnd: cache the wake-up pack, record the station, then
                // send immediately with Process.
                if (setDataResult)
                {
                    StationId = stationId;
                    return Process();
                }
            }
            catch (SdkException exception)
            {
                throw new SdkException(exception.ToString());
            }
            return Result.Fail;
        }

        /// <summary>
        /// Packs one PayloadWakeupEntity per TimeEntity, in list order, into a single PackEntity.
        /// Packing always uses includeStation false, isLower true, ASCII and T10s, whatever mode
        /// the caller is otherwise using.
        /// </summary>
        private static string GetSetWakeUpTime(string stationId, Pattern pattern, IEnumerable<TimeEntity> timeEntityList)
        {
            try
            {
                var packService = new PackService(Assembler.CreatePackRespository());
                var payloadEntities = new List<IPayloadEntity>();
                timeEntityList.ToList().ForEach(p =>
                    payloadEntities.Add(GetPayloadWakeupList(stationId, pattern, p)));

                var packEntity = new PackEntity { LoadEntity = payloadEntities };
                var sendData = packService.GetPackData(packEntity, false, true, ProtocolType.ASCII, TimerMode.T10s);
                return sendData;
            }
            catch (SdkException exception)
            {
                throw new SdkException(exception.ToString());
            }
        }

        private static string GetTimeSwitchData(List<string> tagIDList, string stationID, bool switchMode)
        {
            //Execute Package Func
            try
            {
                stationID = stationID.ToUpper();
                if(!Regex.IsMatch(stationID, "^[0-9a-fA-F]{2}$")) throw new SdkException("Incorrect Station ID！");
                if(tagIDList.Count == 0)throw new SdkException("Empty Tag Entity ID List！");
                if (tagIDList.Any(x => !Regex.IsMatch(x.ToUpper(), "^[0-9a-fA-F]{6}"))) throw new SdkException("Incorrect Tag Entity ID！");
                
                tagIDList.Sort((x, y) => x.CompareTo(y));

                //Get Tag Entity ID Range
                var tagRange = int.Parse(tagIDList[tagIDList.Count - 1], NumberStyles.HexNumber) - int.Parse(tagIDList[0], NumberStyles.HexNumber);

                if (tagRange > 0XFFFF) throw new SdkException("Tag Entity ID Offset Is Greater Than 0XFFFF！");

                //Get Pack Service
                var packService = new PackService(Assembler.CreatePackRespository());

                //Get Payload
                var sendData = (switchMode) ? packService.GetWakeupData(tagIDList, stationID, 0) : packService.GetSleepData(tagIDList, stationID);
                return sendData;
            }
            catch (Exception exception)
            {
                throw new SdkException(exception.ToString());
            }
        }

        /// <summary>
        /// To single protocol data
        /// </summary>
        /// <param name="stationId"></param>
        /// <param name="pattern">Wakeup、Sleep protocol</param>
        /// <param name="timeEntity"></param>
        /// <returns></returns>
        private static IPayloadEntity GetPayloadWakeupList(string stationId, Pattern pattern, TimeEntity timeEntity)
        {
            // Only SetTime comes from the caller. CurrentTime and RestoreTime are always sent as
            // 0.
            var payload = new PayloadWakeupEntity
            {
                TagId = timeEntity.TagId,
                StationId = stationId,
                Pattern = pattern,
                UpdateStationId = timeEntity.UpdateStationId,
                WakeEntity = new WakeEntity
                {
                    CurrentTime = 0,
                    RestoreTime = 0,
                    SetTime = timeEntity.SetTime
                }
            };
            return payload;
        }

        /// <summary>
        /// Set the E-paper to sleep, wake up at the appointed time
        /// </summary>
        /// <param name="stationId"></param>
        /// <param name="timeEntity"></param>
        /// <returns></returns>
        public Result SetWakeUpTimeStart(string stationId, TimeEntity timeEntity)
        {
            var timeEntityList = new List<TimeEntity> { timeEntity };
            return SetWakeUpTimeStart(stationId, timeEntityList);
        }

        /// <summary>
        /// Start service, and maximum attempts to restart five
        /// Default param:IP = 0.0.0.0 ,PORT = 1234
        /// </summary>
        /// <returns></returns>
        public Result StartService()
        {
            return StartService(Server.IP, Server.PORT);
        }

        /// <summary>
        /// Start service, and maximum attempts to restart five
        /// Default param:IP = 0.0.0.0 ,PORT = 1234
        /// </summary>
        /// <param name="ip">IP</param>
        /// <param name="port">PORT</param>
        /// <returns></returns>
        public Result StartService(string ip, uint port)
        {
            var ret = 0;
            try
            {
                Log.Info("Process initializing receive data service...");
                // Init reports success as a bool. The retry loop below runs only when this first
                // attempt fails.
                var result = _stationServer.Init(ip, port);

                //Attempt may be made to start five times, will have been waiting for 25 seconds
                if (!result)
                {
                    Log.Error("Process fails to start, after 5 seconds attempts to restart");
                    Thread.Sleep(5000);
                    while (ret < 5)
                    {
                        result = _stationServer.Init(ip, port);

                        // A success during the retries breaks out with result true, so the Ok
                        // branch below is taken.
                        if (result) break;

                        ret++;
                        Log.Error(string.Format("Was trying to boot the {0} time", ret));
                        Thread.Sleep(5000);
                    }
                }

                if (result)
                {
                    Log.Info(string.Format("Receive data service started successfully"));
                    return Result.Ok;
                }

                Log.Error(string.Format("Receive data service failed to start"));
                return Result.StartFailed;
            }
            catch (Exception exception)
            {
                // Any exception from Init is logged and rethrown as a plain Exception carrying the
                // original's text. Callers get an exception, not Result.StartFailed, in that case.
                Log.Error(exception);
                throw new Exception(exception.ToString());
            }
        }

        #endregion Public method

        #region Private method

        private Result SetData(string stationId, IList<TagEntity> tagEntityList, Work work, bool includeStation, bool isLower)
        {
            // Fills in ASCII and T10s for internal callers that only choose the work kind and the
            // two packing flags.
            return SetData(stationId, tagEntityList, work, includeStation, isLower, ProtocolType.ASCII, TimerMode.T10s);
        }

        /// <summary>
        /// Builds a digit-screen payload. Each DataEntity becomes a DigitEntity with position,
        /// data, extension, image, error-correction level and colour inversion. Feild and Font move
        /// into a nested FontEntity. TagType is carried only on this digit path. DataList must be
        /// non-null, because Select on null throws ArgumentNullException, which is not an
        /// SdkException.
        /// </summary>
        private static IPayloadEntity GetPayloadDigitList(string stationId, TagEntity tagEntity)
        {
            var payloadDigit = new PayloadDigitEntity
            {
                TagId = tagEntity.TagId,
                TagType = tagEntity.TagType,
                StationId = stationId,
                Pattern = tagEntity.Pattern,
                UpdateStationId = tagEntity.UpdateStationId
            };

            var digitEntityList = tagEntity.DataList.Select(tag => new DigitEntity
            {
                X = tag.X,
                Y = tag.Y,
                Data = tag.Data,
                DataExt= tag.DataExt,
                DataImage= tag.DataImage,
                ErrorCorrectionLevel=tag.ErrorCorrectionLevel,
                InvertColor = tag.InvertColor,
                FontEntity = new FontEntity
                {
                    Feild = tag.Feild,
                    Font = tag.Font
                }
            }).ToList();
            payloadDigit.Content = digitEntityList;
            return payloadDigit;
        }

        /// <summary>
        /// Segment payloads keep only Index, Data and InvertColor from each DataEntity. X, Y, font,
        /// image and TagType are not sent on this path.
        /// </summary>
        private static IPayloadEntity GetPayloadSegmentList(string stationId, TagEntity tagEntity)
        {
            try
            {
                var payloadSegment = new PayloadSegmentEntity
                {
                    TagId = tagEntity.TagId,
                    StationId = stationId,
                    Pattern = tagEntity.Pattern,
                    UpdateStationId = tagEntity.UpdateStationId
                };

                var segmentEntityList = tagEntity.DataList.Select(tag => new SegmentEntity
                {
                    Index = tag.Index,
                    Data = tag.Data,
                    InvertColor = tag.InvertColor
                }).ToList();
                payloadSegment.Content = segmentEntityList;
                return payloadSegment;
            }
            catch (SdkException exception)
            {
                throw new SdkException(exception.ToString());
            }
        }

        /// <summary>
        /// Turns bare tag ids into TagEntity objects with the given pattern and the fixed single
        /// data entry from PLACE_X, PLACE_Y and PLACE_DATA. The output keeps the input order and
        /// count, including duplicates.
        /// </summary>
        private static IList<TagEntity> GetTagEntities(IEnumerable<string> tagIdList, Pattern pattern)
        {
            try
            {
                var tagEntityList = tagIdList.Select(tagId => new TagEntity
                {
                    TagId = tagId,
                    Pattern = pattern,
                    DataList = new List<DataEntity>
                    {
                        new DataEntity
                        {
                            Data = PLACE_DATA,
                            Feild = Feild.None,
                            Font = Font.None,
                            X = PLACE_X,
                            Y = PLACE_Y
                        }
                    }
                }).ToList();
                return tagEntityList;
            }
            catch (SdkException exception)
            {
                throw new SdkException(exception.ToString());
            }
        }

        /// <summary>
        /// Raises ResultEvent only when at least one handler is attached through
        /// ResultEventHandler. With none attached, replies are parsed and then dropped.
        /// </summary>
        private void OnResult(ResultEventArgs args)
        {
            if (ResultEvent != null)
                ResultEvent(this, args);
        }

        /// <summary>
        /// Runs for every update response from the station client, as wired in the constructor. It
        /// parses the raw reply into result entities through ResultService for that station.
        /// </summary>
        private void ReceiveData(string stationId, string data)
        {
            IResultRespository respository = Assembler.CreateResultRespository();
            var resultService = new ResultService(respository);
            var resultEntitys = resultService.GetResultEntities(stationId, data);

            var workId = Work.UpdateData;
            var workData = _serverCached.GetCache(HALWORKING, stationId);

            object extData = null;

            // When no work is cached for the station, the event reports Work.UpdateData with null
            // ExtData.
            if (workData != null)
            {
                workId = workData.Work;
                extData = workData.ExtData;
            }

            OnResult(new ResultEventArgs(workId, resultEntitys, extData));
            // Removed only after handlers have run, so a handler that reads this station's cache
            // during the event still finds the entry. After this, Process for the same station
            // returns InvalidData until a new Set call caches work again.
            _serverCached.RemoveCache(HALWORKING, stationId);
        }

        /// <summary>
        /// Set send data
        /// </summary>
        /// <param name="stationId"></param>
        /// <param name="tagEntityList"></param>
        /// <param name="work"></param>
        /// <param name="includeStation"></param>
        /// <param name="isLower"></param>
        /// <param name="protocol"></param>
        /// <param name="timer"></param>
        /// <returns></returns>
        private Result SetData(string stationId, IEnumerable<TagEntity> tagEntityList, Work work, bool includeStation, bool isLower, ProtocolType protocol, TimerMode timer)
        {
            try
            {
                var packService = new PackService(Assembler.CreatePackRespository());
                var payloadEntities = new List<IPayloadEntity>();
                // Materialises the sequence once and reuses it when it is already an array, so the
                // loop does not enumerate the caller's collection twice.
                var tagArray = tagEntityList as TagEntity[] ?? tagEntityList.ToArray();
                foreach (var tag in tagArray)
                {
                    // The screen type comes from the tag's Pattern alone. Digit patterns use the
                    // digit builder and segment patterns the segment builder. Any other pattern
                    // throws, so a single unsupported tag aborts the whole batch and nothing is
                    // cached.
                    if (PayloadUtils.GetScreenType(tag.Pattern).Equals(Display.Digit))
                    {
                        payloadEntities.Add(GetPayloadDigitList(stationId, tag));
                    }
                    else if (PayloadUtils.GetScreenType(tag.Pattern).Equals(Display.Segment))
                    {
                        payloadEntities.Add(GetPayloadSegmentList(stationId, tag));
                    }
                    else
                    {
                        throw new SdkException(Result.InvalidDisplay, "Display 配置不正确");
                    }
                }

                var packEntity = new PackEntity { LoadEntity = payloadEntities };
                // All tags of the call go into one pack string, using the includeStation, isLower,
                // protocol and timer values chosen by the public overload.
                var sendData = packService.GetPackData(packEntity, includeStation, isLower, protocol, timer);

                var setDataResult = SetData(stationId, new Data
                {
                    SendData = sendData,
                    StationId = stationId,
                    Work = work,
                    Result = Result.Ok
                });

                // Success only means the data was cached. StationId is updated so that the next
                // Process call sends this batch.
                if (setDataResult)
                {
                    StationId = stationId;
                    return Result.Ok;
                }
            }
            catch (SdkException exception)
            {
                // This catch also receives the InvalidDisplay exception thrown above. It is
                // rethrown as a new SdkException built from that exception's text.
                throw new SdkException(exception.ToString());
            }
            return Result.Fail;
        }

        private Result SetDataTimer(string stationId, List<string> tagIDList, bool isWakeup)
        {
            try
            {
                var packService = new PackService(Assembler.CreatePackRespository());
                // Wake-up data is always requested with timer 0 here. Sleep data takes only the
                // tag ids and the station.
                var sendData = isWakeup ? packService.GetWakeupData(tagIDList, stationId, 0) : packService.GetSleepData(tagIDList, stationId);

                var setDataResult = SetData(stationId, new Data
                {
                    SendData = sendData,
                    StationId = stationId,
                    Work = Work.UpdateData,
                    Result = Result.Ok
                });

                if (setDataResult)
                {
                    StationId = stationId;
                    return Result.Ok;
                }
            }
            catch (SdkException exception)
            {
                throw new SdkException(exception.ToString());
            }
            return Result.Fail;
        }

        private bool SetData(string stationId, Data data)
        {
            // An empty or null packed string is rejected, so nothing is cached and the callers
            // return Result.Fail.
            if (string.IsNullOrEmpty(data.SendData))
                return false;

            // The cached copy takes its station from the stationId argument rather than
            // data.StationId. It has no ExtData, which only Process adds.
            var work = new Data
            {
                SendData = data.SendData,
                Result = data.Result,
                StationId = stationId,
                Work = data.Work
            };

            _serverCached.SetCache(HALWORKING, work);
            return true;
        }
        /// <summary>
        /// Packs a wake-up for the tags' lowest and highest ids with the caller's timer. When
        /// includeStationID is false, an empty station id is passed to the packer, but the data is
        /// still cached under stationID and needs Process to be sent.
        /// </summary>
        public Result SetWrork(string stationID, IList<TagEntity> tagEntityList, int timer, bool includeStationID)
        {
            try
            {
                var packEntity = GetPackageEntityForBroadcast(stationID, tagEntityList);
                var sendData = includeStationID ? GetSwitchWakeUpTime(packEntity, stationID, timer) : GetSwitchWakeUpTime(packEntity, timer);
                var setDataResult = SetData(stationID, new Data
                {
                    SendData = sendData,
                    StationId = stationID,
                    Work = Work.UpdateData,
                    Result = Result.Ok
                });

                if (setDataResult)
                {
                    StationId = stationID;
                    return Result.Ok;
                }
            }
            catch (SdkException exception)
            {
                throw new SdkException(exception.ToString());
            }
            return Result.Fail;
        }

        public Result SetSleep(string stationID, List<TagEntity> tagEntityList, int timer)
        {
            try
            {
                // Like SetWrork, the sleep data is built from only the lowest and highest tag ids,
                // then cached for a later Process call.
                var packEntity = GetPackageEntityForBroadcast(stationID, tagEntityList);
                var sendData = GetSleepData(packEntity, stationID, timer);
                var setDataResult = SetData(stationID, new Data
                {
                    SendData = sendData,
                    StationId = stationID,
                    Work = Work.UpdateData,
                    Result = Result.Ok
                });

                if (setDataResult)
                {
                    StationId = stationID;
                    return Result.Ok;
                }
            }
            catch (SdkException exception)
            {
                throw new SdkException(exception.ToString());
            }
            return Result.Fail;
        }

        /// <summary>
        /// With one tag the pack holds that tag alone. Otherwise tags are sorted by hex value and
        /// only the lowest and highest ids are kept. For example, "00000A", "000003" and "0000FF"
        /// sort to 3, A and FF, giving payloads "000003" and "0000FF". An empty list reaches the
        /// else branch and sortedTags[0] throws ArgumentOutOfRangeException. Non-hex ids throw
        /// FormatException from int.Parse.
        /// </summary>
        private PackEntity GetPackageEntityForBroadcast(string stationID, IList<TagEntity> tagEntityList)
        {
            var payloadEntities = new List<IPayloadEntity>();
            if (tagEntityList.Count == 1)
            {
                payloadEntities.Add(new PayloadDigitEntity { TagId = tagEntityList[0].TagId, StationId = stationID });
            }
            else
            {
                // Sorting a copy leaves the caller's list order unchanged.
                var sortedTags = tagEntityList.ToList();
                sortedTags.Sort((x, y) => int.Parse(x.TagId, NumberStyles.HexNumber).CompareTo(int.Parse(y.TagId, NumberStyles.HexNumber)));             
                payloadEntities.Add(new PayloadDigitEntity { TagId = sortedTags[0].TagId, StationId = stationID });
                payloadEntities.Add(new PayloadDigitEntity { TagId = sortedTags[sortedTags.Count - 1].TagId, StationId = stationID });

            }
            var packEntity = new PackEntity { LoadEntity = payloadEntities };
            return packEntity;
        }

        private static string GetSwitchWakeUpTime(PackEntity packEntity, int timer)
        {
            // Delegates with an empty station id, for packs that should not name a station.
            return GetSwitchWakeUpTime(packEntity, string.Empty, timer);
        }

        private static string GetSwitchWakeUpTime(PackEntity packEntity, string stationID, int timer)
        {
            try
            {
                var packService = new PackService(Assembler.CreatePackRespository());
                // Only the TagId of each payload entry is used, which after
                // GetPackageEntityForBroadcast means one id or the lowest and highest ids.
                var sendData = packService.GetWakeupData(packEntity.LoadEntity.Select(x => x.TagId).ToList()
                    , stationID, timer);
                return sendData;
            }
            catch (Exception exception)
            {
                // Any exception from packing, not just SdkException, comes back as an SdkException
                // carrying the original text.
                throw new SdkException(exception.ToString());
            }
        }

        private static string GetSleepData(PackEntity packEntity, string stationID, int timer)
        {
            try
            {
                var packService = new PackService(Assembler.CreatePackRespository());

                // Only the tag ids and the station id reach the packer.
                var sendData = packService.GetSleepData(packEntity.LoadEntity.Select(x => x.TagId).ToList()
                    , stationID);
                return sendData;
            }
            catch (Exception exception)
            {
                throw new SdkException(exception.ToString());
            }
        }
        #endregion Private method

        #region Construct

        /// <summary>
        /// Private, so the only way to obtain a Server is through Instance. The StationServer and
        /// the cache wrapper are created here and kept for the life of the singleton.
        /// </summary>
        private Server(ICacheManager cacheManager)
        {
            _cacheManager = cacheManager;
            _stationServer = new StationServer();
            _serverCached = new ServerCached(cacheManager);

            // Subscribing through UpdateEventHandler attaches ReceiveData directly to the station
            // client's UpdateResEvent. This is what lets replies clear cached work and raise the
            // result event.
            UpdateEventHandler += (obj, args) =>
            {
                ReceiveData(args.StationId, args.Data);
            };

            //Register enum
            ResultDescriptor.RegisterProvider(typeof(Result));
        }

        #endregion Constructor

        #endregion Method

        #region EventHandler

        /// <summary>
        /// Private backing event. Outside callers reach it only through ResultEventHandler, and
        /// OnResult raises it.
        /// </summary>
        private event EventHandler<ResultEventArgs> ResultEvent;

        /// <summary>
        /// The accessors forward to the station client's UpdateResEvent, so the handler is stored
        /// on that client object, not on this class.
        /// </summary>
        private event EventHandler<UpdateResEventArg> UpdateEventHandler
        {
            add
            {
                _stationServer.Client.UpdateResEvent += value;
            }
            remove
            {
                _stationServer.Client.UpdateResEvent -= value;
            }
        }

        /// <summary>
        /// Forwards subscriptions to the station client's StationEvent. Handlers are called by the
        /// client, not by this class.
        /// </summary>
        public event EventHandler<StationEventArg> StationEventHandler
        {
            add
            {
                _stationServer.Client.StationEvent += value;
            }
            remove
            {
                _stationServer.Client.StationEvent -= value;
            }
        }

        /// <summary>
        /// Forwards subscriptions to the station client's CachedEvent.
        /// </summary>
        public event EventHandler<CachedEventArgs> CacheEventHandler
        {
            add
            {
                _stationServer.Client.CachedEvent += value;
            }
            remove
            {
                _stationServer.Client.CachedEvent -= value;
            }
        }

        /// <summary>
        /// Public face of ResultEvent. Handlers added here get one ResultEventArgs per station
        /// reply handled by ReceiveData.
        /// </summary>
        public event EventHandler<ResultEventArgs> ResultEventHandler
        {
            add
            {
                ResultEvent += value;
            }
            remove
            {
                ResultEvent -= value;
            }
        }

        #endregion EventHandler
    }
}
