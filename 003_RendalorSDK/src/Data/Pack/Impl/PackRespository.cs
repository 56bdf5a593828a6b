/*
 * Builds hex-character command strings that tell tags what to show, for the ASCII protocol and the
 * HT record protocol. The constructor reads timer values from the Timer.xml resource into static
 * properties, so they are shared by every instance. GetPackData sorts the labels to find the first
 * tag ID and the ID span (offset), then writes either an ASCII frame (start ID, offset, mode,
 * payload) or an HT sequence (boot area, wakeup, SP segments, label segments, end record). It then
 * prefixes the result with "@" and its length. GetWakeupData and GetSleepData build standalone
 * frames from a tag ID list, and payload encoding is delegated to a PayloadService created through
 * Assembler for each call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Rendalor.SDK.Common.Utilities;
using Rendalor.SDK.Data.Chan;
using Rendalor.SDK.Data.Chan.Impl;
using Rendalor.SDK.Data.Payload;
using Rendalor.SDK.Exceptions;
using Rendalor.SDK.Factory;
using Rendalor.SDK.Enum;

namespace Rendalor.SDK.Data.Pack.Impl
{
	/// <summary>
	/// 打包数据接口实现
	/// </summary>
	internal class PackRespository : IPackRespository
	{
		private const string RESOURCE_NAME = "Timer.xml";

		/// <summary>
		/// Static, so each new instance re-reads the resource and overwrites the value seen by all
		/// instances.
		/// </summary>
		private static string TIMER_1
		{
			get;
			set;
		}
		private static string TIMER_2
		{
			get;
			set;
		}

		public PackRespository()
		{
			// A missing or malformed resource makes construction itself throw SdkException.
			InitTimerList();
		}

		private void InitTimerList()
		{
			try
			{
				var xElement = EmbeddedResources.GetXmlElement(RESOURCE_NAME);
				var list = xElement.Elements("Item").ToList();
				// Defaults are assigned before the scan, so they remain when no Item has TimerID 1
				// or 2. An Item repeating an ID overwrites the earlier value, so the last one
				// wins.
				TIMER_1 = "28";
				TIMER_2 = "05";
				foreach (var xe in list)
				{
					if (xe.Attribute("TimerID").Value == "1")
					{
						TIMER_1 = xe.Attribute("TimerValue").Value;
					}
					else if (xe.Attribute("TimerID").Value == "2")
					{
						TIMER_2 = xe.Attribute("TimerValue").Value;
					}
				}
			}
			catch (Exception e)
			{
				// Any failure is wrapped here, including a NullReferenceException from an Item
				// that lacks a TimerID or TimerValue attribute.
				throw new SdkException("Timer.Xml资源配置不正确", e);
			}
		}

		/// <summary>
		/// 打包 - 返回打包发送的协议路数
		/// </summary>
		/// <param name="packEntity"></param>
		/// <returns></returns>
		public string GetChannel(PackEntity packEntity)
		{
			var channelRepository = Assembler.CreateChannelRespository();
			var channelService = new ChannelService(channelRepository);
			// The channel value is written as at least two uppercase hex digits, for example 10
			// becomes "0A".
			return channelService.GetChannelEntity(packEntity.Channel).Value.ToString("X2");
		}

		/// <summary>
		/// 打包 - 返回打包发送的协议扩展路数
		/// </summary>
		/// <returns></returns>
		public string GetExtendChannel()
		{
			
			return "00";
		}

		/// <summary>
		/// 打包 - 获取发送的ID偏移
		/// </summary>
		/// <returns></returns>
		public string GetOffset(PackEntity packEntity)
		{
			// The sort is on text, so it matches numeric order only when all IDs have the same
			// length. An empty LoadEntity yields null IDs, which the checks below reject.
			var infos = packEntity.LoadEntity.OrderBy(p => p.TagId.ToUpper()).ToList();
			var firstId = infos.Select(p => p.TagId.ToUpper()).FirstOrDefault();
			var lastId = infos.Select(p => p.TagId.ToUpper()).LastOrDefault();

			if (firstId == null) throw new SdkException(Result.InvalidOffset, "First id is null ");
			if (lastId == null) throw new SdkException(Result.InvalidOffset, "Last id is null ");

			var shortFirstId = 0;
			if (!Utils.TryParseHexNumber(firstId, out shortFirstId))
				throw new SdkException(Result.InvalidTagId, "Invalid tag id:{0}", firstId);

			var shortLastId = 0;
			if (!Utils.TryParseHexNumber(lastId, out shortLastId))
				throw new SdkException(Result.InvalidTagId, "Invalid tag id:{0}", lastId);

			// Example: first "00A0" and last "00AF" give 0xAF - 0xA0 = 15, returned as "000F".
			// Spans above 0xFFFF cannot fit in four digits and are rejected.
			var span = shortLastId - shortFirstId;
			if (span > 0xFFFF)
				throw new SdkException(Result.InvalidOffset, "Tag id span is greater than 0xFFFF ");

			return span.ToString("X4");
		}

		/// <summary>
		/// 打包 - HT串数据获取
		/// </summary>
		public string GetOffset(List<string> tagIDList)
		{
			// Unlike the overload above, this one does not sort: the caller's list order decides
			// which IDs are first and last.
			var firstId = tagIDList.FirstOrDefault();
			var lastId = tagIDList.LastOrDefault();

			var shortFirstId = 0;
			if (!Utils.TryParseHexNumber(firstId, out shortFirstId))
				throw new SdkException(Result.InvalidTagId, "Invalid tag id:{0}", firstId);

			var shortLastId = 0;
			if (!Utils.TryParseHexNumber(lastId, out shortLastId))
				throw new SdkException(Result.InvalidTagId, "Invalid tag id:{0}", lastId);

			var span = shortLastId - shortFirstId;
			if (span > 0xFFFF)
				throw new SdkException(Result.InvalidOffset, "Tag id span is greater than 0xFFFF ");

			return span.ToString("X4");
		}

		/// <summary>
		/// 打包
		/// </summary>
		/// <param name="packEntity">标签打包信息</param>
		/// <param name="includeStation">是否包含基站ID</param>
		/// <param name="isLower">是否支持路数 = =8</param>
		/// <param name="protocolType">协议类型</param>
		/// <param name="timerMode">打包计时器类型</param>
		/// <returns></returns>
		public string GetPackData(PackEntity packEntity, bool includeStation, bool isLower, ProtocolType protocolType, TimerMode timerMode)
		{
			try
			{
				var pack = new StringBuilder();
				// The first label comes from a sort on the raw TagId, while GetOffset sorts on the
				// uppercased ID.
				var firstLabel = GetStartLabel(GetSortLabel(packEntity));
				var firstLabelID = firstLabel.TagId;
				var firstStationID = firstLabel.StationId;
				var offset = GetOffset(packEntity);
				var mode = GetMode(includeStation, isLower, protocolType);

				// 打包ASCII则使用------------------
				// 加数据 起始标签+偏移+协议+数据
				if (protocolType == ProtocolType.ASCII)
				{
					// ASCII frame order: start ID, four-digit offset, four-character mode, encoded
					// payload.
					pack.Append(GetStartId(packEntity));
					pack.Append(GetOffset(packEntity));
					pack.Append(GetMode(includeStation, isLower, protocolType));
					// 获取数据
					pack.Append(GetPayload(packEntity.LoadEntity));
				}
				else
				{
					// 打包 HT协议
					//  打包区的数据 包含 开机信息、唤醒信息、SP1、SP2、SP3、标签信息、结束信息
					pack.Append(GetPackBootAreaData(packEntity.LoadEntity.Count, mode, timerMode));

					//  打包区 组包唤醒信息
					pack.Append(GetPackHTWakeupData(firstLabelID, offset, includeStation ? firstStationID : string.Empty));

					// 打包区 组包SP信息
					pack.Append(GetPackHTSP3Data(packEntity, firstLabelID));

					// 打包区 组包标签信息
					pack.Append(GetPackHTLabelData(packEntity, protocolType));

					// 打包区 组包结束信息
					pack.Append(GetPackHTEndData(firstLabelID, offset));
				}

				// The prefix counts characters, not bytes, as six hex digits, for example a
				// 300-character body gives "@00012C".
				return string.Format("@{0:X6}{1}", pack.Length, pack.ToString());
			}
			catch (SdkException e)
			{
				// Only SdkException is caught, and it is rethrown with the original's ToString()
				// text as its message. Other exception types pass through unchanged.
				throw new SdkException(e.ToString());
			}
		}

		/// <summary>
		/// Four characters: the station flag, a fixed "1", the lower flag and the protocol flag,
		/// where "0" means true or ASCII. Example: includeStation true, isLower false, HT gives
		/// "0111".
		/// </summary>
		public static string GetMode(bool includeStation, bool isLower, ProtocolType protocolType)
		{
			return string.Format("{0}1{1}{2}", 
				includeStation ? "0" : "1", 
				isLower ? "0" : "1", 
				protocolType == ProtocolType.ASCII ? "0" : "1");
		}

		/// <summary>
		/// 获取标签打包列表
		/// </summary>
		/// <param name="tagIDList"></param>
		/// <param name="stationId"></param>
		/// <param name="timer">唤醒计时</param>
		/// <returns></returns>
		public string GetWakeupData(List<string> tagIDList, string stationId, int timer)
		{
			var wakeupString = string.Empty;
			// Indexing throws on an empty list. The list should already be sorted, for example by
			// GetSortLabelID, because first and last are taken by position.
			var firstLabelID = tagIDList[0];
			var lastLabelID = tagIDList[tagIDList.Count - 1];
			var offset = GetOffset(tagIDList);

			// Whitespace-only station IDs count as absent. A null stationId throws here.
			if (string.IsNullOrEmpty(stationId.Trim()))
			{
				// Argument 7 (timer, four hex digits) is placed before "41". The frame is: "0A",
				// "000000", "01" for one tag or "02" for more, "0101", the HT*08 wakeup record,
				// the two label records, and the HT!06 end record.
				wakeupString = string.Format("{0:X2}000000{1:X2}{2}HT*08{3}{4}{7:X4}{5}{6}HT!06{3}{4}32",
					0x0A,
					tagIDList.Count == 1 ? 0x01 : 0x02,
					"0101",
					firstLabelID,
					offset,
					"41",
					GetWakeupDataPart(firstLabelID, lastLabelID),
					timer);
			}
			else
			{
				// Same layout as above, but with HT*09 and the station ID ahead of the first
				// label.
				wakeupString = string.Format("{0:X2}000000{1:X2}{2}HT*09{3}{4}{5}{8:X4}{6}{7}HT!06{4}{5}32",
					0x0A,
					tagIDList.Count == 1 ? 0x01 : 0x02,
					"0101",
					stationId,
					firstLabelID,
					offset,
					"41",
					GetWakeupDataPart(firstLabelID, lastLabelID),
					timer);
			}
			return wakeupString;
		}

		/// <summary>
		/// 获取标签打包列表
		/// </summary>
		/// <param name="tagIDList"></param>
		/// <param name="stationId"></param>
		/// <returns></returns>
		public string GetSleepData(List<string> tagIDList, string stationId)
		{
			var sleepString = string.Empty;
			var firstLabelID = tagIDList[0];
			var lastLabelID = tagIDList[tagIDList.Count - 1];
			var offset = GetOffset(tagIDList);

			// Sleep frame: "03" header, the count flag, "0101", the record "HT*04EA55A5" followed
			// by command "42" (the same text GetPackHTWakeup2To1 returns), the first and last
			// label records, then the end record.
			sleepString = string.Format("{0:X2}000000{1:X2}{2}HT*04EA55A5{3}{4}HT!06{5}{6}32",
					0x03,
					tagIDList.Count == 1 ? 0x01 : 0x02,
					"0101",
					"42",
					GetWakeupDataPart(firstLabelID, lastLabelID), firstLabelID, offset);

			return sleepString;
		}

		/// <summary>
		/// Filler appended after each label record by GetWakeupDataPart.
		/// </summary>
		const string EMPTY_DATA = "000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000";

		private static string GetWakeupDataPart(string firstLabelID, string lastLabelID)
		{
			// Emits one HT# record for the first label and one for the last, each with length
			// field "3C", the fixed "010133" and the filler.
			return string.Format("HT#3C{0}010133{2}HT#3C{1}010133{2}",
				firstLabelID,
				lastLabelID,
				EMPTY_DATA);
		}


		/// <summary>
		/// 打包 - 获取起始标签编号
		/// </summary>
		/// <param name="packEntity">打包实体类</param>
		/// <returns></returns>
		public string GetStartId(PackEntity packEntity)
		{
			// Sorts on the raw TagId, then uppercases. Returns null when LoadEntity is empty.
			return packEntity.LoadEntity.OrderBy(p => p.TagId).Select(p => p.TagId.ToUpper()).FirstOrDefault();
		}

		#region Pack990协议方法

		/// <summary>
		/// 打包 - 获取排序后标签编号
		/// </summary>
		/// <param name="packEntity">打包实体类</param>
		/// <returns></returns>
		public static IOrderedEnumerable<IPayloadEntity> GetSortLabel(PackEntity packEntity)
		{
			// OrderBy is deferred, so the sort runs on each enumeration against LoadEntity's
			// contents at that moment.
			return packEntity.LoadEntity.OrderBy(x => x.TagId);
		}

		/// <summary>
		/// 打包 - 获取排序后标签编号
		/// </summary>
		/// <param name="tagIDList"></param>
		/// <returns></returns>
		public static List<string> GetSortLabelID(List<string> tagIDList)
		{
			// Sorts the caller's list in place and returns that same instance.
			tagIDList.Sort();
			return tagIDList;
		}

		/// <summary>
		/// 打包 - 获取起始标签编号
		/// </summary>
		/// <param name="lst">排序后的标签</param>
		/// <returns></returns>
		public static IPayloadEntity GetStartLabel(IOrderedEnumerable<IPayloadEntity> lst)
		{
			// Returns null for an empty sequence, which makes the property reads in GetPackData
			// throw.
			return lst.FirstOrDefault();
		}

		/// <summary>
		/// 打包 - 获取结束标签编号
		/// </summary>
		/// <param name="lst">排序后的标签</param>
		/// <returns></returns>
		private static IPayloadEntity GetEndLabel(IOrderedEnumerable<IPayloadEntity> lst)
		{
			return lst.LastOrDefault();
		}

		/// <summary>
		/// 打包 - 获取负载内容
		/// </summary>
		/// <param name="payloadList">负载列表</param>
		/// <returns></returns>
		private static string GetPayload(IList<IPayloadEntity> payloadList)
		{

			// A new PayloadService and repository are created on every call, and the V2 and V3
			// helpers below do the same.
			var payloadService = new PayloadService(Assembler.CreatePayloadRespository());
			return payloadService.GetPayload(payloadList);
		}

		/// <summary>
		/// 获取V2负载
		/// </summary>
		/// <param name="payloadEntity"></param>
		/// <returns></returns>
		private static string GetPayloadV2(IPayloadEntity payloadEntity)
		{
			var payloadService = new PayloadService(Assembler.CreatePayloadRespository());
			return payloadService.GetPayLoadV2(payloadEntity);
		}

		/// <summary>
		/// 获取V3负载
		/// </summary>
		/// <param name="payloadEntity"></param>
		/// <returns></returns>
		private static string GetPayloadV3(IPayloadEntity payloadEntity)
		{
			var payloadService = new PayloadService(Assembler.CreatePayloadRespository());
			return payloadService.GetPayLoadV3(payloadEntity);
		}
		#endregion

		#region Pack990协议方法 - HT

		/// <summary>
		/// TimerMode.T10s gives "0A" and any other mode gives "29". Example: 3 labels, mode "0111",
		/// T10s gives "0A000000030111".
		/// </summary>
		public string GetPackBootAreaData(int count, string protocol, TimerMode tm)
		{
			return string.Format("{0}{1}{2}{3}", tm == TimerMode.T10s ? "0A" : "29",
				GetIndexFlag(), GetLabelEntityCount(count), protocol);
		}

		public string GetIndexFlag()
		{
			return "000000";
		}

		public string GetLabelEntityCount(int count)
		{
			// X2 sets a minimum width, so counts above 255 produce more than two digits.
			return count.ToString("X2");
		}

		public string GetPackHTWakeupData(string label, string offset, string stationID)
		{
			const string cmd = "40";

			// GetPackData passes string.Empty when the station is excluded, which selects the
			// HT*08 form.
			if (!string.IsNullOrEmpty(stationID.Trim()))
			{
				return GetPackHTWakeup1To2(stationID, label, offset, cmd);
			}
			return GetPackHTWakeup1To2(label, offset, cmd);
		}

		public string GetTimer()
		{
			return "0000";
		}

		public string GetData()
		{
			return "30";
		}

		public string GetPackHTWakeup1To2(string stationId, string firstLabel, string offset, string cmd)
		{
			// Layout: HT*09, station, first label, offset, timer "0000", command.
			return string.Format("HT*09{0}{1}{2}{3}{4}"
				, stationId, firstLabel, offset, GetTimer(), cmd);

		}

		public string GetPackHTWakeup1To2(string firstLabel, string offset, string cmd)
		{
			return string.Format("HT*08{0}{1}{2}{3}"
				, firstLabel, offset, GetTimer(), cmd);
		}

		public string GetPackHTWakeup2To1()
		{
			return "HT*04EA55A542";
		}

		public string GetPackHTSP3Data(PackEntity packEntity, string firstLabelID)
		{
			// A single label needs no SP segment list.
			if (packEntity.LoadEntity.Count == 1)
			{
				return string.Empty;
			}
			int count = packEntity.LoadEntity.Count;
			var pack = new StringBuilder();
			// Rounds up to 16 IDs per segment. Example: 20 labels give 2 segments. The first has
			// length 0x35 and 16 IDs, and the last has 5 + 4 * 3 = 0x11 and 4 IDs. IDs are written
			// in LoadEntity's stored order.
			int segmentCount = packEntity.LoadEntity.Count / 16 + (packEntity.LoadEntity.Count % 16 > 0 ? 1 : 0);
			for (int j = 0; j < segmentCount; j++)
			{
				bool isLast = j == segmentCount - 1;
				string data = string.Empty;
				for (int i = j * 16; i < (j + 1) * 16 && i < count; i++)
				{
					data += packEntity.LoadEntity[i].TagId;
				}
				pack.AppendFormat("HT${0:X2}{1}{2:X}{3:X}FA{4}",
					isLast ? 0x05 + (count - j * 16) * 3 : 0x35, firstLabelID, segmentCount, j + 1, data);
			}

			return pack.ToString();
		}

		public string GetPackHTLabelData(PackEntity packageEntity)
		{
			var pack = new StringBuilder();
			// The cast throws InvalidCastException for any entry that is not a PayloadEntity.
			foreach (PayloadEntity entity in packageEntity.LoadEntity)
			{
				var labelData = GetLabelData(entity);
				var segmentCount = labelData.Length / 96 + (labelData.Length % 96 > 0 ? 1 : 0);
				for (int i = 0; i < segmentCount; i++)
				{
					bool isLast = i == segmentCount - 1;
					string data = labelData.Length > (i + 1) * 96 ? labelData.Substring(i * 96, 96) : labelData.Substring(i * 96);
					// Non-final chunks use "&" and length 0x35, and the final chunk uses "#" and
					// half its character count plus 5. Example: 130 characters gives a
					// 96-character "&" chunk, then a 34-character "#" chunk with length 17 + 5 =
					// 0x16.
					pack.AppendFormat("HT{0}{1:X2}{2}{3:X}{4:X}{5}{6}", isLast ? "#" : "&", isLast ? data.Length / 2 + 5 : 0x35, entity.TagId, segmentCount, i + 1,
						PayloadUtils.GetPatternId(entity.UpdateStationId ? Enum.Pattern.UpdatedStationId : entity.Pattern),
						data);
				}
			}
			return pack.ToString();
		}

		public string GetPackHTLabelData(PackEntity packageEntity, ProtocolType protocolType)
		{
			StringBuilder pack = new StringBuilder();
			int firstLen = 0, lastLen = 0, another = 0;
			string format = "";
			// Pixel uses 108-character chunks, full-chunk length 0x3C, a final-length addend of 6
			// and two-digit segment counters. Every other protocol uses 96, 0x35, 5 and
			// single-digit counters.
			switch (protocolType)
			{
				case ProtocolType.ASCII:
					lastLen = 96; firstLen = 0x35; another = 5;
					format = "HT{0}{1:X2}{2}{3:X}{4:X}{5}{6}";
					break;
				case ProtocolType.Pixel:
					lastLen = 108; firstLen = 0x3C; another = 6;
					format = "HT{0}{1:X2}{2}{3:X2}{4:X2}{5}{6}";
					break;
				default:
					lastLen = 96; firstLen = 0x35; another = 5;
					format = "HT{0}{1:X2}{2}{3:X}{4:X}{5}{6}";
					break;
			}


			foreach (PayloadEntity entity in packageEntity.LoadEntity)
			{
				// "+" binds tighter than "?:", so for non-ASCII the optional station-update prefix
				// is joined to the image data. GetPackData reaches this method only with non-ASCII
				// protocols.
				var labelData = protocolType == ProtocolType.ASCII
										 ? GetLabelData(entity) : (entity.UpdateStationId ? "0500000000" + entity.StationId : "")
										 + GetImageData(entity);
				// Example for Pixel: 250 characters give 3 chunks of 108, 108 and 34, and the last
				// has length 17 + 6 = 0x17. Empty data gives zero chunks, so nothing is written
				// for that label.
				var segmentCount = labelData.Length / lastLen + (labelData.Length % lastLen > 0 ? 1 : 0);
				// UpdateStationId overrides the entity's own Pattern for every chunk of that
				// label.
				string ptId = PayloadUtils.GetPatternId(entity.UpdateStationId ? Enum.Pattern.UpdatedStationId : entity.Pattern);
				for (int i = 0; i < segmentCount; i++)
				{
					bool isLast = i == segmentCount - 1;
					string data = labelData.Length > (i + 1) * lastLen ? labelData.Substring(i * lastLen, lastLen) : labelData.Substring(i * lastLen);
					pack.AppendFormat(format, isLast ? "#" : "&", isLast ? data.Length / 2 + another : firstLen, entity.TagId, segmentCount, i + 1,
						ptId,
						data);
				}
			}
			return pack.ToString();
		}

		/// <summary>
		/// 获取标签数据
		/// </summary>
		/// <param name="entity"></param>
		/// <returns></returns>
		private string GetLabelData(PayloadEntity entity)
		{
			return GetPayloadV2(entity);
		}

		/// <summary>
		/// 获取图像负载
		/// </summary>
		/// <param name="entity"></param>
		/// <returns></returns>
		private string GetImageData(PayloadEntity entity)
		{
			// These four patterns send a fixed payload instead of the V3 encoding.
			if(entity.Pattern == Enum.Pattern.DisplayId
				|| entity.Pattern == Enum.Pattern.Frosted
				|| entity.Pattern == Enum.Pattern.Restore
				|| entity.Pattern == Enum.Pattern.Count)
				return "31323334";
			return GetPayloadV3(entity);
		}

		public string GetPackHTEndData(string firstLabel, string offset)
		{
			// The end record repeats the first label and offset after HT!06 and ends with "32".
			return string.Format("HT!06{0}{1}32", firstLabel, offset);
		}

		#endregion


	}
}
