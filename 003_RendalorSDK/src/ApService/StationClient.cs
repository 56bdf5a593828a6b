/*
 * Tracks base-station connections as a state machine. One root instance receives each new
 * StationLinker through Init, checks the station's registration line, and creates or reuses a
 * per-station child client keyed by its two-character id. Each child sends linker callbacks,
 * registrations and queued RequestUpdate work to its current state object by reflection, under a
 * lock on that child. States move from Initial to Idle or Res on registration, from Idle to Req on
 * a request, from Req to Res or Idle once sending completes, and from Res to Idle after a
 * validated reply; failures and closes lead to Offline. Every Status change also rewrites the
 * static StationList online and working lists.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using Rendalor.SDK.Common.Logging;
using Rendalor.SDK.Common.Utilities;
using Rendalor.SDK.Entity;
using Rendalor.SDK.Event;

namespace Rendalor.SDK.ApService
{
    /// <summary>
    /// The same type plays two roles. The instance on which Init is called uses only _clients and
    /// the event handlers. Each entry in _clients is a per-station child whose _id, _status and
    /// _linker carry the state, and whose own _clients list stays empty.
    /// </summary>
    internal class StationClient
    {
        /// <summary>
        /// Milliseconds a Req state waits for a reply to one of the two fixed command strings
        /// before forcing success.
        /// </summary>
        private const int REQ_TIMEOUT = 5000;
        /// <summary>
        /// Milliseconds (100 s) a Res state waits for station data before the station is dropped
        /// offline.
        /// </summary>
        private const int RES_TIMEOUT = 100000;
        /// <summary>
        /// Seconds after _air during which a station still counts as working in
        /// GetWorkingStationList.
        /// </summary>
        private const int WORKINGTIMEOUT = 130;

        #region STATUS
        /// <summary>
        /// 空闲状态
        /// 1、收到关闭请求 -> StatusOffline
        /// 2、收到数据 -> 销毁连接通道 -> StatusOffline
        /// 3、注册新连接 -> 销毁原连接通道 -> StatusRes or StatusIdle
        /// 4、收到新的数据 -> StatusReq
        /// </summary>
        private class StatusIdle : IStationStatus
        {
            private readonly StationClient _client;

            public StatusIdle(StationClient client)
            {
                _client = client;
            }

            public void OnClos()
            {
                _client.Status = new StatusOffline(_client);
            }

            public void OnEntry()
            {
                // Clearing _air removes the station from GetWorkingStationList as soon as it goes
                // idle.
                _client._air = null;
            }

            public void OnExit()
            {

            }

            public void OnRecv(string data)
            {
                _client.Linker.CloseByClient();
                _client.Status = new StatusOffline(_client);
            }

            public void OnRegs(StationLinker linker, Stationflag flag)
            {
                // The old linker is closed before the swap. CloseByClient clears its callbacks, so
                // it cannot report a close back into this client, and the move to the new state
                // skips Offline.
                _client.Linker.CloseByClient();
                _client.Linker = linker;
                _client.Status = flag.Equals(Stationflag.Idle) ? new StatusIdle(_client) : (IStationStatus)new StatusRes(_client);
            }

            /// <summary>
            /// Only the Idle state defines OnReq, so RequestUpdate work that reaches any other
            /// state finds no method in the reflective dispatch and is dropped.
            /// </summary>
            public void OnReq(string data)
            {
                _client.Status = new StatusReq(_client, data);
            }
        }

        /// <summary>
        /// 初始化状态
        /// 1、注册新连接 -> StatusRes or StatusIdle
        /// </summary>
        private class StatusInitial : IStationStatus
        {
            private readonly StationClient _client;

            public StatusInitial(StationClient client)
            {
                _client = client;
            }

            public void OnEntry()
            {

            }

            public void OnExit()
            {

            }

            /// <summary>
            /// Initial defines only OnRegs, so closes, data and requests that reach a child before
            /// its first registration completes find no method by reflection and are dropped.
            /// </summary>
            public void OnRegs(StationLinker linker, Stationflag flag)
            {
                _client.Linker = linker;
                _client.Status = flag.Equals(Stationflag.Idle) ? new StatusIdle(_client) : (IStationStatus)new StatusRes(_client);
            }
        }

        /// <summary>
        /// 离线状态
        /// 1、离开在线事件 -> 销毁基站连接通道
        /// 2、注册新连接 -> StatusRes 或 StatusIdle
        /// </summary>
        private class StatusOffline : IStationStatus
        {
            private readonly StationClient _client;

            public StatusOffline(StationClient client)
            {
                _client = client;
            }

            public void OnEntry()
            {
                // Linker.Descriptor must be read for the offline event before Linker is cleared.
                // _line records when the station went offline for GetOfflineStatusList, and OnExit
                // clears it again on re-registration.
                _client.OnRegStation(new StationEventArg(_client._id, _client.Linker.Descriptor, false));
                _client.Linker = null;
                _client._line = DateTime.Now;
            }

            public void OnExit()
            {
                _client._line = null;
            }

            public void OnRegs(StationLinker linker, Stationflag flag)
            {
                // No old linker is closed here, because OnEntry already set Linker to null.
                _client.Linker = linker;
                _client.Status = flag.Equals(Stationflag.Idle) ? new StatusIdle(_client) : (IStationStatus)new StatusRes(_client);
            }
        }

        /// <summary>
        /// req状态
        /// 1、成功发送数据判断：
        ///    若 P01 & P02 -> StatusReq，等待基站响应
        ///    其它数据 -> StatusRes，待接受响应
        /// 2、收到关闭请求 -> StatusOffline
        /// 3、收到响应数据 -> StatusIdle 或 StatusRes，错误响应 -> StatusOffline
        /// 4、收到响应超时 -> 强制视为成功
        /// 5、注册新连接 -> StatusRes or StatusIdle
        /// </summary>
        private class StatusReq : IStationStatus
        {
            private readonly StationClient _client;
            /// <summary>
            /// Holds the command being sent. For the two fixed commands it is later replaced by the
            /// reply payload.
            /// </summary>
            private string _data;
            /// <summary>
            /// One-shot timer. Null means the request has already been settled, which OnRecv and
            /// OnTimeout both check so that only one of them acts.
            /// </summary>
            private Timer _expire;

            public StatusReq(StationClient client, string data)
            {
                _client = client;
                _data = data;
            }

            public void OnClos()
            {
                _client.Status = new StatusOffline(_client);
            }

            public void OnEntry()
            {
                Log.Info(string.Format("发送数据:{0}", _data));
                Log.Info("已发送数据，等待基站响应");

                // _air marks the station as working. The timer's state argument is the arm time,
                // which the timeout log prints.
                _client._air = DateTime.Now;
                _expire = new Timer(OnTimeout, DateTime.Now.ToString(CultureInfo.InvariantCulture), REQ_TIMEOUT, Timeout.Infinite);
                _client.Linker.Send(_data);

                //数据已发送成功
                if (_data == "?00000E009E7609FC0100" || _data == "%00000E009E7609FC0100")
                {
                    return;
                }
                // The timer is cancelled and nulled first so that a late OnTimeout cannot run
                // OnPushSucs a second time.
                _expire.Change(Timeout.Infinite, Timeout.Infinite);
                _expire.Dispose();
                _expire = null;
                // OnPushSucs sets Status while this OnEntry is still running. The nested change is
                // therefore logged as Req to Res, and Req is exited before the outer Status setter
                // returns.
                OnPushSucs();
            }

            public void OnExit()
            {
                // The field is copied before the timer is stopped. This runs on every exit from
                // Req, including the nested one triggered from OnEntry.
                var expire = _expire;

                if (expire != null)
                {
                    expire.Change(Timeout.Infinite, Timeout.Infinite);
                    expire.Dispose();
                }

                _expire = null;
            }

            public void OnRecv(string data)
            {
                // A null timer means the request has already been settled by timeout or
                // acknowledgement, so further data is ignored.
                if (_expire == null)
                {
                    return;
                }

                _expire.Change(Timeout.Infinite, Timeout.Infinite);
                _expire.Dispose();
                _expire = null;
                Log.Info(string.Format("基站响应:{0}", data));

                // A bare "$" acknowledgement counts as delivery. For the fixed commands it returns
                // the client to Idle without a payload.
                if (data == "$")
                {
                    OnPushSucs();                                       //接收了响应表示成功发送数据成功,而非带数据的成功响应
                    return;
                }

                //带数据的成功基站响应，P01内部巡检指令由基站直接出来，所以会返回一个附加数据响应。
                if (_data == "?00000E009E7609FC0100" || _data == "%00000E009E7609FC0100")       //P01 & P02
                {
                    // The reply is trimmed of '$' and acknowledged with "$". Its text before index
                    // 5 is then cut off, and the rest is checked for a station error.
                    data = data.Trim('$');
                    _client.Linker.Send("$");
                    _data = Utils.GetSubString(data, 5);
                    _data = OnSerialError(_data);
                    if (!string.IsNullOrEmpty(_data))
                    {
                        // Only a payload that passes OnSerialError is raised to the application,
                        // through OnRes and the UpdateRes event.
                        _client.OnRes(_data);
                    }
                    OnPushSucsB();
                }
                else
                {
                    // A reply that is neither "$" nor a data reply to a fixed command is a
                    // failure: the linker is closed and the station goes offline.
                    OnPushFail();
                }
            }

            public void OnRegs(StationLinker linker, Stationflag flag)
            {
                _client.Linker.CloseByClient();
                _client.Linker = linker;
                _client.Status = flag.Equals(Stationflag.Idle) ? new StatusIdle(_client) : (IStationStatus)new StatusRes(_client);
            }

            private string OnSerialError(string data)
            {
                // SerialError.GetSerialError decides whether the payload reports a station error;
                // an empty ToString means none. On an error the method returns an empty string, so
                // callers skip OnRes.
                var error = SerialError.GetSerialError(data);
                if (string.IsNullOrEmpty(error.ToString()))
                {
                    return data;
                }
                Log.Error(string.Format("基站:{0} 错误:{1} => SERIAL_ERROR", _client._id, error));
                return string.Empty;
            }

            private void OnPushFail()
            {
                Log.Error("基站无响应");
                _client.Linker.CloseByClient();
                _client.Status = new StatusOffline(_client);
            }

            private void OnPushSucs()
            {
                Log.Info("基站成功响应");
                // For the fixed commands the client returns to Idle and then reports cached=true.
                // For any other command it reports cached=true first and enters Res to wait for
                // the station's data.
                if (_data == "?00000E009E7609FC0100" || _data == "%00000E009E7609FC0100")
                {
                    _client.Status = new StatusIdle(_client);
                    _client.OnCached(new CachedEventArgs(_client._id, true));
                }
                else
                {
                    _client.OnCached(new CachedEventArgs(_client._id, true));
                    _client.Status = new StatusRes(_client);
                }
            }

            private void OnPushSucsB()
            {
                // Used after a data reply to a fixed command: back to Idle, then cached=true.
                _client.Status = new StatusIdle(_client);
                _client.OnCached(new CachedEventArgs(_client._id, true));
            }

            private void OnTimeout(object obj)
            {
                // Runs on a timer thread, so it takes the same lock on the client that OnRecv,
                // OnClos, OnRegs and OnReq take with lock(this). It rechecks _expire because a
                // reply or a state exit may have settled the request first.
                lock (_client)
                {
                    if (_expire == null)
                    {
                        return;
                    }
                    _expire.Change(Timeout.Infinite, Timeout.Infinite);
                    Log.Error(string.Format("基站:{0} 时钟:{1} 错误:响应超时 STATION_ERROR", _client._id, obj));
                    Log.Error("强制将基站转成成功状态");
                    _expire.Dispose();
                    _expire = null;
                    // A timeout does not fail the request; it takes the same path as a "$"
                    // acknowledgement.
                    OnPushSucs();
                }
            }
        }

        /// <summary>
        /// res状态
        /// 1、收到关闭连接请求 -> StatusOffline
        /// 2、收到成功数据 -> Handle
        /// 3、收到错误数据 -> StatusOffline
        /// 4、接收响应超时 -> StatusOffline
        /// 5、注册新连接 -> StatusRes or StatusIdle
        /// </summary>
        private class StatusRes : IStationStatus
        {
            private readonly StationClient _client;
            /// <summary>
            /// Holds the reply payload after its five-character header is removed.
            /// </summary>
            private string _data;
            private Timer _expire;

            public StatusRes(StationClient client)
            {
                _client = client;
            }

            public void OnClos()
            {
                _client.Status = new StatusOffline(_client);
            }

            public void OnEntry()
            {
                _client._air = DateTime.Now;
                // Armed on entry. The station has RES_TIMEOUT ms to send its data, or OnTimeout
                // closes the link.
                _expire = new Timer(OnTimeout, DateTime.Now.ToString(CultureInfo.InvariantCulture), RES_TIMEOUT, Timeout.Infinite);
            }

            public void OnExit()
            {
                var expire = _expire;
                if (expire != null)
                {
                    expire.Change(Timeout.Infinite, Timeout.Infinite);
                    expire.Dispose();
                }

                _expire = null;
            }

            public void OnRecv(string data)
            {
                // A bare "$" is an acknowledgement, not data, so it neither stops the timer nor
                // changes state.
                if (_expire == null || data == "$")
                {
                    return;
                }

                _expire.Change(Timeout.Infinite, Timeout.Infinite);
                _expire.Dispose();
                _expire = null;
                data = data.Trim('$');
                // After trimming '$', the text must be '@' followed by at least four uppercase hex
                // digits. The four digits after '@' must equal the payload length, and that length
                // must be a multiple of 18. Example: "@0024" plus 36 hex characters passes (0x24 =
                // 36, 36 % 18 = 0), while "@0010" plus 16 characters fails the multiple-of-18
                // check.
                if ((!new Regex("^@[0-9A-F]{4,}$").IsMatch(data)) || Convert.ToUInt16(Utils.GetSubString(data, 1, 4), 16) != (data.Length - 5) || (data.Length - 5) % 18 != 0)
                {
                    Log.Error("数据校验失败，数据为：" + data);
                    // Invalid data drops the station: the linker is closed and Offline is entered.
                    OnPollFail();
                    return;
                }
                Log.Info(string.Format("接受数据:{0}", data));
                Log.Info("成功接受数据，准备处理");
                // The "$" acknowledgement is sent only for data that passed validation.
                _client.Linker.Send("$");
                _data = Utils.GetSubString(data, 5);
                _data = OnSerialError(_data);
                OnPollSucs();
            }

            public void OnRegs(StationLinker linker, Stationflag flag)
            {
                _client.Linker.CloseByClient();
                _client.Linker = linker;
                _client.Status = flag.Equals(Stationflag.Idle) ? new StatusIdle(_client) : (IStationStatus)new StatusRes(_client);
            }

            private void OnPollFail()
            {
                _client.Linker.CloseByClient();
                _client.Status = new StatusOffline(_client);
            }

            private void OnPollSucs()
            {
                // An empty _data, meaning OnSerialError flagged the payload, skips OnRes. The poll
                // still completes: the client returns to Idle and reports cached=false.
                if (!string.IsNullOrEmpty(_data))
                {
                    _client.OnRes(_data);
                }
                Log.Info("数据处理成功");
                _client.Status = new StatusIdle(_client);
                _client.OnCached(new CachedEventArgs(_client._id, false));
            }

            private string OnSerialError(string data)
            {
                var error = SerialError.GetSerialError(data);
                if (string.IsNullOrEmpty(error.ToString()))
                {
                    return data;
                }
                Log.Error(string.Format("基站:{0} 错误:{1} => SERIAL_ERROR", _client._id, error));
                return string.Empty;
            }

            private void OnTimeout(object obj)
            {
                // Uses the same lock and _expire recheck as the Req timeout, but here a missing
                // reply counts as a failure.
                lock (_client)
                {
                    if (_expire == null)
                    {
                        return;
                    }
                    Log.Info(string.Format("基站:{0} 时钟:{1} 错误:反馈超时 STATION_ERROR", _client._id, obj));
                    _expire.Change(Timeout.Infinite, Timeout.Infinite);
                    _expire.Dispose();
                    _expire = null;
                    Log.Error("等待基站反馈数据超时");
                    OnPollFail();
                }
            }
        }
        #endregion

        #region FIELDS
        /// <summary>
        /// Time the current send or wait began. It is null while idle and is read by
        /// GetWorkingStationList.
        /// </summary>
        private DateTime? _air;

        //port
        private string _id;

        //下线时间
        private DateTime? _line;
        private StationLinker _linker;
        /// <summary>
        /// RequestUpdate sets this under the _clients lock, and it is cleared after the queued
        /// OnReq runs. So at most one RequestUpdate is pending per station.
        /// </summary>
        private bool _requestUpdateLock;
        private IStationStatus _status;
        /// <summary>
        /// Per-station children keyed by _id. It is filled only on the root instance, and every
        /// access locks it.
        /// </summary>
        private readonly List<StationClient> _clients;
        #endregion
        #region EVENTS

        /// <summary>
        /// These events forward to the private field-like events below, whose delegate values Init
        /// copies into each new child.
        /// </summary>
        internal event EventHandler<CachedEventArgs> CachedEvent
        {
            add { Cached += value; }
            remove { Cached -= value; }
        }

        internal event EventHandler<StationEventArg> StationEvent
        {
            add { Station += value; }
            remove { Station -= value; }
        }

        internal event EventHandler<UpdateResEventArg> UpdateResEvent
        {
            add { UpdateRes += value; }
            remove { UpdateRes -= value; }
        }

        #endregion
        #region Eventes
        private event EventHandler<CachedEventArgs> Cached;
        private event EventHandler<StationEventArg> Station;
        private event EventHandler<UpdateResEventArg> UpdateRes;
        #endregion
        #region PROPERTIES
        public IList<string> OnlineStationList { get; set; }

        public IList<string> WorkingStationList { get; set; }

        public IList<StationStatus> OfflineStationList { get; set; }

        internal IList<StationStatus> GetOfflineStatusList
        {
            get
            {
                List<StationStatus> stationList = new List<StationStatus>();
                lock (_clients)
                {
                    // Snapshot taken under the lock; _line gives the time each station went
                    // offline.
                    stationList.AddRange(_clients.Where(client => client.Status is StatusOffline).Select(client => new StationStatus { DateTime = client._line, StationId = client._id, Online = false }));
                }
                return stationList;
            }
        }

        internal IList<string> GetOnlineStationList
        {
            get
            {
                List<string> stationList = new List<string>();
                lock (_clients)
                {
                    // Every child not in StatusOffline counts as online, including any still in
                    // StatusInitial.
                    stationList.AddRange(_clients.Where(client => !(client.Status is StatusOffline)).Select(client => client._id));
                }
                return stationList;
            }
        }

        internal IList<string> GetWorkingStationList
        {
            get
            {
                List<string> stationList = new List<string>();
                lock (_clients)
                {
                    // Example: with WORKINGTIMEOUT at 130, a station whose _air is 10:00:00 is
                    // listed until 10:02:10 local time, or until Idle clears _air.
                    stationList.AddRange(_clients.Where(client => client._air.HasValue && client._air.Value.AddSeconds(WORKINGTIMEOUT) >= DateTime.Now).Select(client => client._id));
                }
                return stationList;
            }
        }

        private static string SendResponse
        {
            // Registration reply: "ok" followed by the current local time in quotes, in yyyy-MM-dd
            // HH:mm:ss form.
            get { return string.Format("{0} \"{1}\"", "ok", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")); }
        }

        private StationLinker Linker
        {
            get
            {
                return _linker;
            }
            set
            {
                // Setting a linker rebinds its Recv and CloseClient to this child, replacing the
                // registration handler that Init installed. Setting null leaves the previous
                // linker's callbacks as they were.
                _linker = value;
                if (_linker != null)
                {
                    _linker.Recv = OnRecv;
                    _linker.CloseClient = OnClos;
                }
            }
        }

        private IStationStatus Status
        {
            get
            {
                return _status;
            }
            set
            {
                // The order matters. TransStatus updates StationList and logs first, then the old
                // state's OnExit stops its timer. Only then does the new state's OnEntry run, and
                // it may set Status again.
                TransStatus(_id, _status, value);
                if (_status != null)
                {
                    _status.OnExit();
                }

                _status = value;
                if (_status != null)
                {
                    _status.OnEntry();
                }
            }
        }
        #endregion
        #region STATIC_METHODS
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        #endregion
        public StationClient()
        {
            _clients = new List<StationClient>();
        }

        internal void Init(StationLinker linker, string ipinfo)
        {
            // Until the station registers, every message on this linker arrives here. A successful
            // registration switches Recv to the child's OnRecv through the Linker setter.
            linker.Recv = (src, data) =>
            {
                // Example: "A1,0,1" passes, the id is "A1" and the character at index 3 is '0',
                // giving Idle. So Cached is raised with false and the child enters StatusIdle.
                // "A1,1,0" gives Busy, cached=true and StatusRes.
                const string pattern = "^[a-zA-Z0-9]{2},[01]{1},[01]{1}$"; /*数据格式：@端口号、采样状态@缓存状态*/
                var regex = new Regex(pattern);
                if (!regex.IsMatch(data))
                {
                    Log.Error(string.Format("基站注册数据校验失败, IP:{0} 上线数据:{1}", ipinfo, data));
                    linker.CloseByClient();
                    return;
                }

                // Send is null once the linker has been closed, in which case the reply is
                // skipped.
                if (linker.Send != null)
                {
                    linker.Send(SendResponse);
                }

                var id = Utils.GetSubString(data, 0, 2);
                var flag = Utils.GetSubString(data, 3, 1) == "0" ? Stationflag.Idle : Stationflag.Busy;
                // The cached and online events are raised from the root instance before the child
                // is found or created.
                OnCached(flag.Equals(Stationflag.Busy) ? new CachedEventArgs(id, true) : new CachedEventArgs(id, false));
                OnRegStation(new StationEventArg(id, ipinfo, true));
                Log.Info(string.Format("基站:{0} IP:{1} 上线:{2}", id, ipinfo, true));
                Log.Info(string.Format("基站:{0} Cached:{1} ", id, !flag.Equals(Stationflag.Idle)));

                #region 注册客户端
                Monitor.Enter(_clients);
                // A station id seen before reuses its child. A reconnect then replaces the old
                // linker through the child's current state instead of adding a second entry.
                StationClient client = _clients.FirstOrDefault(clientItem => clientItem._id == id);
                if (client == null)
                {
                    client = new StationClient { _id = id };
                    client.Status = new StatusInitial(client);
                    // Delegates are copied by value, so handlers added to the root after this
                    // point do not reach this child.
                    client.UpdateRes = UpdateRes;
                    client.Station = Station;
                    client.Cached = Cached;
                    _clients.Add(client);
                }
                Monitor.Exit(_clients);
                #endregion

                // Called outside the _clients lock. The child's own lock serializes it with that
                // child's callbacks and timers.
                client.OnRegs(linker, flag);
            };
            // A close before registration does nothing, since no child exists yet for this linker.
            linker.CloseClient = src => { };
        }

        #region OnEvent
        internal void OnCached(CachedEventArgs args)
        {
            if (Cached != null)
            {
                Cached(this, args);
            }
        }

        internal void OnRegStation(StationEventArg args)
        {
            if (Station != null)
            {
                Log.Info("[通知]基站上线事件");
                Station(Status, args);
            }
            else
            {
                Log.Info("[失败]没有注册基站上线事件");
            }
        }

        internal void OnUpdateRes(UpdateResEventArg args)
        {
            if (UpdateRes != null)
            {
                UpdateRes(this, args);
            }
        }
        #endregion

        #region Request Response
        /// <summary>
        /// Returns -1 for an unknown id, and 1 when the station is not Idle or already has a queued
        /// request. Returns 0 once the request has been queued on the thread pool.
        /// </summary>
        internal int RequestUpdate(string id, string data)
        {
            StationClient client;
            lock (_clients)
            {
                client = _clients.FirstOrDefault(clientItem => clientItem._id == id);
                if (client == null)
                {
                    return -1;
                }

                if (!(client._status is StatusIdle))
                {
                    return 1;
                }

                if (client._requestUpdateLock)
                {
                    return 1;
                }

                // Set inside the lock so that a second call arriving before the worker runs gets
                // 1.
                client._requestUpdateLock = true;
            }
            ThreadPool.QueueUserWorkItem(flag =>
            {
                // Runs OnReq under the child's lock. If the state changed before the worker ran,
                // the reflective lookup finds no OnReq and the data is dropped.
                client.OnReq(data);
                client._requestUpdateLock = false;
            });

            return 0;
        }

        internal void ResponseUpdate(string id, string data)
        {
            OnUpdateRes(new UpdateResEventArg(id, data));
        }

        internal int UpdateReq(string id, string data)
        {
            return RequestUpdate(id, data);
        }
        #endregion

        #region StationSerialLink

        private void OnClos(StationLinker src)
        {
            lock (this)
            {
                // Callbacks from a linker that is no longer this child's current one are ignored.
                if (Linker != src)
                {
                    return;
                }
                // States are dispatched by method name through reflection. Initial and Offline
                // define no OnClos, so a close in those states is ignored.
                var method = Status.GetType().GetMethod("OnClos");
                if (method != null)
                {
                    method.Invoke(Status, null);
                }
            }
        }

        private void OnRecv(StationLinker src, string data)
        {
            lock (this)
            {
                if (Linker != src)
                {
                    return;
                }
                // Only Idle, Req and Res define OnRecv; data arriving in Initial or Offline is
                // dropped.
                var method = Status.GetType().GetMethod("OnRecv");
                if (method != null)
                {
                    method.Invoke(Status, new object[] { data });
                }
            }
        }

        private void OnRegs(StationLinker linker, Stationflag flag)
        {
            lock (this)
            {
                // Every state class defines OnRegs, so a registration is handled whatever the
                // current state is.
                var method = Status.GetType().GetMethod("OnRegs");
                if (method != null)
                {
                    method.Invoke(Status, new object[] { linker, flag });
                }
            }
        }

        private void OnReq(string data)
        {
            lock (this)
            {
                try
                {
                    var method = Status.GetType().GetMethod("OnReq");
                    if (method != null)
                    {
                        method.Invoke(Status, new object[] { data });
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions thrown inside the state arrive wrapped by MethodBase.Invoke. They
                    // are logged here instead of escaping the thread-pool work item.
                    Log.Error("与应用层交互异常：", ex);
                }
            }
        }

        private void OnRes(string data)
        {
            // Raises UpdateRes with this child's id; its handlers were copied from the root in
            // Init.
            ResponseUpdate(_id, data);
        }


        #endregion

        #region STATUS


        /// <summary>
        /// Apart from logging, its only effect is on the static StationList lists. Initial and
        /// Offline remove the id from both lists, Idle keeps it online but not working, and Req and
        /// Res add it to both. The IndexOf checks avoid adding a duplicate.
        /// </summary>
        private void TransStatus(string id, IStationStatus oldStatus, IStationStatus newStatus)
        {
            string oldName = string.Empty;
            if (oldStatus is StatusInitial)
            {
                oldName = "初始化";
            }
            else if (oldStatus is StatusIdle)
            {
                oldName = "空闲";
            }
            else if (oldStatus is StatusReq)
            {
                oldName = "发送";
            }
            else if (oldStatus is StatusRes)
            {
                oldName = "接受";

            }
            else if (oldStatus is StatusOffline)
            {
                oldName = "离线";
            }

            string newName = string.Empty;
            if (newStatus is StatusInitial)
            {
                if (StationList.WorkingStationList.IndexOf(id) > -1)
                {
                    StationList.WorkingStationList.Remove(id);
                }
                if (StationList.OnlineStationList.IndexOf(id) > -1)
                {
                    StationList.OnlineStationList.Remove(id);
                }
                newName = "初始化";
            }
            else if (newStatus is StatusIdle)
            {
                if (StationList.WorkingStationList.IndexOf(id) > -1)
                {
                    StationList.WorkingStationList.Remove(id);
                }
                if (StationList.OnlineStationList.IndexOf(id) == -1)
                {
                    StationList.OnlineStationList.Add(id);
                }
                newName = "空闲";
            }
            else if (newStatus is StatusReq)
            {
                if (StationList.OnlineStationList.IndexOf(id) == -1)
                {
                    StationList.OnlineStationList.Add(id);
                }
                if (StationList.WorkingStationList.IndexOf(id) == -1)
                {
                    StationList.WorkingStationList.Add(id);
                }
                newName = "发送";

            }
            else if (newStatus is StatusRes)
            {
                if (StationList.OnlineStationList.IndexOf(id) == -1)
                {
                    StationList.OnlineStationList.Add(id);
                }
                if (StationList.WorkingStationList.IndexOf(id) == -1)
                {
                    StationList.WorkingStationList.Add(id);
                }
                newName = "接受";
            }
            else if (newStatus is StatusOffline)
            {
                if (StationList.WorkingStationList.IndexOf(id) > -1)
                {
                    StationList.WorkingStationList.Remove(id);
                }
                if (StationList.OnlineStationList.IndexOf(id) > -1)
                {
                    StationList.OnlineStationList.Remove(id);
                }
                newName = "离线";
            }

            Log.Info(string.Format("基站: {0} 状态转换: {1} -> {2}", _id, oldName, newName));
        }


        #endregion
    }

}
