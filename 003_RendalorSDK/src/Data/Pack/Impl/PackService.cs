using System.Collections.Generic;

namespace Rendalor.SDK.Data.Pack.Impl
{
	/// <summary>
	/// 打包数据接口实现
	/// </summary>
	internal class PackService : IPackService
	{
		private readonly IPackRespository _dataRespository;

		public PackService(IPackRespository dataRespository)
		{
			_dataRespository = dataRespository;
		}
		/// <summary>
		/// 获取标签打包列表
		/// </summary>
		/// <param name="packEntity"></param>
		/// <returns></returns>
		public string GetPackData(PackEntity packEntity, bool includeStation, bool isLower, Enum.ProtocolType protocolType, Enum.TimerMode tm)
		{
			return _dataRespository.GetPackData(packEntity, includeStation, isLower, protocolType, tm);
		}

		/// <summary>
		/// 获取标签打包列表
		/// </summary>
		/// <param name="tagIDList"></param>
		/// <param name="stationId"></param>
		/// <param name="timer"></param>
		/// <returns></returns>
		public string GetWakeupData(List<string> tagIDList, string stationId, int timer)
		{
			return _dataRespository.GetWakeupData(tagIDList, stationId, timer);
		}

		/// <summary>
		/// 获取标签打包列表
		/// </summary>
		/// <param name="tagIDList"></param>
		/// <param name="stationId"></param>
		/// <returns></returns>
		public string GetSleepData(List<string> tagIDList, string stationId)
		{
			return _dataRespository.GetSleepData(tagIDList, stationId);
		}
	}
}
