/*
 * Shows the commodity channel index as one line in a sub-chart, with a title and a live value
 * label. SetIndicatorParam stores two integer parameters, and InitIndicator then uses them to
 * build the title and register the series with the indicator manager. SetLineStyle must run before
 * drawing so that iColors holds a pen colour for each manager entry. UpdateTextData shows the
 * value at the last computed bar, GetPointDataInfo shows the value under the cursor column, and
 * ExecuteDraw joins consecutive bars with line segments. Destroy releases the labels and the
 * manager's series and reports how many colours it held.
 */
using DorriVik;
using DorriVik.KnCandlestick;
using DorriVik.BravaTor;
using ElteRio.ChartApi;
using IxveZa;
using System;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;

namespace KNCandlestickMap
{
    using IxveZa = global::IxveZa.IxveZa;
	public class KnIndicatorCCI : KnIndicator
	{
		/// <summary>
		/// Index 1 is the key the CCI series is registered under in governing.indicators, and the
		/// text methods compare each entry's key with it to decide whether to update the value
		/// label.
		/// </summary>
		private string[] textKet = new string[] { "CCIhead", "CCI" };
		private KnTextElement cciTitle = null;
		private KnTextElement cci = null;

		//一个坐标标准
		private int coordinateCount = 3;
		public KnIndicatorCCI(KnIndicatorManager governing,KnTextManagement textManagement) : base(governing,textManagement)
		{

		}
		/// <summary>
		/// Keeps the four chart handles for later calls, then reads iParams[0] for the title and
		/// iParams[0] and iParams[1] for the series, so the parameters must already be set; with
		/// iParams[0] = 14 the title reads CCI(14).
		/// </summary>
		public override void InitIndicator(IntPtr factoryHandle, IntPtr xAxisHandle, IntPtr yAxisHandle, IntPtr candlestickHandle)
		{
			this.factoryHandle = factoryHandle;
			this.xAxisHandle = xAxisHandle;
			this.yAxisHandle = yAxisHandle;
			this.candlestickHandle = candlestickHandle;
			cciTitle = new KnTextElement(string.Format("CCI({0})", (int)iParams[0]), string.Empty);
			cci = new KnTextElement("CCI:", "0.0000");

			// The series is stored under the key "CCI", which is the same key UpdateTextData and
			// GetPointDataInfo test before writing the value label.
			governing.CreateCCI(textKet[1], factoryHandle, xAxisHandle, yAxisHandle, (int)iParams[0], (int)iParams[1]);


			textManagement.CreateText(cciTitle);
			textManagement.CreateText(cci);
		}
		public override void SetMinBarSize(IntPtr handle, int value)
		{
			// Integer division by coordinateCount truncates, e.g. a value of 100 sets 33 and a
			// value of 2 sets 0.
			int minBarSize = value / coordinateCount;
			KnIChart.KNCoordinateAxisSetMinBarSize(handle, minBarSize);
		}
		public override void SetIndicatorParam(params object[] iparams)
		{
			// A wrong count, or a parameter whose text does not parse as an integer, only logs and
			// returns, so iParams keeps its old contents; tp only receives the parsed numbers and
			// is not used afterwards.
			if (iparams.Count() != 2)
			{
				IxveZa.Write(IxveZaEnum.ERROR, "ema indicator params error:{0}", iparams);
				return;
			}
			int tp = 0;
			//判断是不是都是int类型
			if (!Int32.TryParse(iparams[0].ToString(), out tp)
				|| !Int32.TryParse(iparams[1].ToString(), out tp))
			{
				IxveZa.Write(IxveZaEnum.ERROR, "ema indicator params not is int:{0},{1}", iparams[0].ToString(), iparams[1].ToString());
				return;
			}
			iParams = iparams;
		}
		public override void UpdateTextData()
		{
			// Each manager entry is read at the last valid bar index, and a null pointer means
			// there is no value there, so the entry is skipped and its label keeps its previous
			// text.
			foreach (var item in governing.indicators)
			{
				//获取最后一个有效指标
				int rIndex = KnIChart.KNIndicatorGetLastIndex(candlestickHandle);//得到最后一个计算有效值
				IntPtr p = KnIChart.KNIndicatorGetCommodityChannelIndex(item.Value, rIndex);
				if (p == IntPtr.Zero)
				{
					continue;
				}
				KNCommodityChannelIndexData data =
					(KNCommodityChannelIndexData)Marshal.PtrToStructure(
						p, typeof(KNCommodityChannelIndexData));

				if (item.Key == textKet[1])
				{
					// The "f4" format rounds to four decimals, e.g. 12.345678 shows as 12.3457.
					cci.UpdateText("CCI:", data.value.ToString("f4"));

				}
			}
		}
		public override void GetPointDataInfo(Point p)
		{
			// The pointer's X pixel is mapped to an axis coordinate; a null result means no bar
			// lies under it, and the labels stay unchanged.
			IntPtr ip = KnIChart.KNCoordinateAxisGetCoordinateByPx(xAxisHandle, p.X);
			if (ip == IntPtr.Zero)
			{
				return;
			}
			KNCoordinateField field = (KNCoordinateField)Marshal.PtrToStructure(ip, typeof(KNCoordinateField));
			foreach (var item in governing.indicators)
			{
				IntPtr details = KnIChart.KNIndicatorGetCommodityChannelIndex(item.Value, field.index);
				if (details == IntPtr.Zero)
				{
					continue;
				}
				KNCommodityChannelIndexData data =
					(KNCommodityChannelIndexData)Marshal.PtrToStructure(
						details, typeof(KNCommodityChannelIndexData));

				if (item.Key == textKet[1])
				{
					cci.UpdateText("CCI:", data.value.ToString("f4"));
				}
			}
		}
		/// <summary>
		/// The title takes the head colour and the value label takes ColorList[colorIndex], while
		/// iColors gets needColorCount consecutive entries starting at colorIndex, e.g. colorIndex
		/// 2 and needColorCount 1 give ColorList[2]; ColorList must reach index colorIndex +
		/// needColorCount - 1.
		/// </summary>
		public override void SetLineStyle(KnColorStyle colorStyle, int colorIndex, int needColorCount)
		{
			iColors.Clear();
			cciTitle.SetTextColor(colorStyle.ColorHead);
			cci.SetTextColor(colorStyle.ColorList[colorIndex]);
			//颜色索引后偏移
			for (int i = 0; i < needColorCount; i++)
			{
				iColors.Add(colorStyle.ColorList[colorIndex + i]);
			}
		}
		public override void ExecuteDraw(Graphics graphics, KnCandlestickStyle style, Rectangle rectangle)
		{
			//获取当前坐标轴有效个数
			int axisSize = KnIChart.KNCoordinateAxisSize(xAxisHandle);
			int colorIndex = 0;
			foreach (var item in governing.indicators.Values)
			{
				// Each manager entry takes the next iColors entry in enumeration order, so iColors
				// needs at least one colour per entry.
				lineStyle.LineColor = iColors[colorIndex++];
				// Starting at 1 draws a segment from bar i-1 to bar i, so fewer than two axis
				// coordinates draw nothing, and a missing coordinate or value drops only that one
				// segment.
				for (int i = 1; i < axisSize; i++)
				{
					//获取前一个坐标
					if (KnIChart.KNCoordinateAxisGetCoordinate(xAxisHandle, i - 1) == IntPtr.Zero)
					{
						continue;
					}
					KNCoordinateField kNCoordinateField =
						(KNCoordinateField)Marshal.PtrToStructure(KnIChart.KNCoordinateAxisGetCoordinate(xAxisHandle, i - 1),
						typeof(KNCoordinateField));
					//获取前一个数据
					IntPtr prevCCI = KnIChart.KNIndicatorGetCommodityChannelIndex(item, kNCoordinateField.index);
					if (prevCCI == IntPtr.Zero)
					{
						continue;
					}
					KNCommodityChannelIndexData prev =
						(KNCommodityChannelIndexData)Marshal.PtrToStructure(prevCCI, typeof(KNCommodityChannelIndexData));

					//表示不显示，已经计算的
					if (prev.position.x < 0)
					{
						continue;
					}
					//有效性
					if (!prev.position.y.CheckDataValidity())
					{
						continue;
					}
					// The x offset moves the point into the target rectangle, and y is flipped
					// into a pixel row: with rectangle Y 10, Height 200 and a stored y of 50, the
					// row is 10 + 200 - 50 = 160.
					prev.position.x += rectangle.X;
					prev.position.y = (rectangle.Height + rectangle.Y - prev.position.y);

					//获取后一个点,有效性
					if (KnIChart.KNCoordinateAxisGetCoordinate(xAxisHandle, i) == IntPtr.Zero)
					{
						continue;
					}
					KNCoordinateField kNCoordinateField1 =
						(KNCoordinateField)Marshal.PtrToStructure(KnIChart.KNCoordinateAxisGetCoordinate(xAxisHandle, i),
						typeof(KNCoordinateField));
					//获取后一个数据
					IntPtr rearCCI = KnIChart.KNIndicatorGetCommodityChannelIndex(item, kNCoordinateField1.index);
					if (rearCCI == IntPtr.Zero)
					{
						continue;
					}
					KNCommodityChannelIndexData rear =
						(KNCommodityChannelIndexData)Marshal.PtrToStructure(rearCCI, typeof(KNCommodityChannelIndexData));

					rear.position.x += rectangle.X;
					rear.position.y = (rectangle.Height + rectangle.Y - rear.position.y);

					graphics.DrawLine(lineStyle.LinePen, prev.position.x, prev.position.y,
						rear.position.x, rear.position.y);
				}
			}
		}
		/// <summary>
		/// Removes both labels and calls the manager's Destroy with the factory handle, then
		/// returns the number of colours SetLineStyle stored.
		/// </summary>
		public override int Destroy()
		{
			textManagement.Destroy(cciTitle);
			textManagement.Destroy(cci);

			governing.Destroy(factoryHandle);
			return iColors.Count();
		}
	}
}
