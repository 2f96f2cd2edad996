/*
 * Draws the DMA indicator as two lines, DDD and AMA, both taken from one manager series, with a
 * title and two value labels. SetIndicatorParam stores four integer parameters, and InitIndicator
 * builds the title from the first three and creates the series under the key DMA using all four.
 * Each read of KNIndicatorGetDifferentOfMovingAverage returns both values and both plot positions.
 * The text methods format those values with minPriceChange, and ExecuteDraw turns each pair of
 * bars into two segments. SetLineStyle must supply at least two colours before drawing, and
 * Destroy returns how many were taken.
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
	public class KnIndicatorDMA : KnIndicator
	{
		/// <summary>
		/// Only index 0 is used as a series key; DDD and AMA are not separate entries but two
		/// fields of the same record read under DMA.
		/// </summary>
		private string[] textKey = new string[] { "DMA", "DDD", "AMA" };
		private KnTextElement dmaTitle = null;
		private KnTextElement ddd = null;
		private KnTextElement ama = null;

		//一个坐标标准
		private int coordinateCount = 2;
		public KnIndicatorDMA(KnIndicatorManager governing,KnTextManagement textManagement) : base(governing,textManagement)
		{

		}
		public override void InitIndicator(IntPtr factoryHandle, IntPtr xAxisHandle, IntPtr yAxisHandle, IntPtr candlestickHandle)
		{
			this.factoryHandle = factoryHandle;
			this.xAxisHandle = xAxisHandle;
			this.yAxisHandle = yAxisHandle;
			this.candlestickHandle = candlestickHandle;
			dmaTitle = new KnTextElement(string.Format("DMA({0},{1},{2})", (int)iParams[0], (int)iParams[1], (int)iParams[2]), string.Empty);
			ddd = new KnTextElement("DDD:", "0.0000");
			ama = new KnTextElement("AMA:", "0.0000");

			// The four parameters are passed to the series in order, and the series is stored
			// under the key DMA.
			governing.CreateDMA(textKey[0], factoryHandle, xAxisHandle, yAxisHandle, (int)iParams[0], (int)iParams[1], (int)iParams[2], (int)iParams[3]);

			textManagement.CreateText(dmaTitle);
			textManagement.CreateText(ddd);
			textManagement.CreateText(ama);
		}
		public override void SetIndicatorParam(params object[] iparams)
		{
			// Requires exactly four parameters that each parse as an integer; otherwise the method
			// logs and returns, keeping the old iParams.
			if (iparams.Count() != 4)
			{
				IxveZa.Write(IxveZaEnum.ERROR, "ema indicator params error:{0}", iparams);
				return;
			}
			int tp = 0;
			//判断是不是都是int类型
			if (!Int32.TryParse(iparams[0].ToString(), out tp)
				|| !Int32.TryParse(iparams[1].ToString(), out tp)
				|| !Int32.TryParse(iparams[2].ToString(), out tp)
				|| !Int32.TryParse(iparams[3].ToString(), out tp))
			{
				IxveZa.Write(IxveZaEnum.ERROR, "ema indicator params not is int:{0},{1},{2}", iparams[0].ToString(), iparams[1].ToString(), iparams[2].ToString());
				return;
			}
			iParams = iparams;
		}
		public override void SetMinBarSize(IntPtr handle, int value)
		{
			// Divides by 2 here, e.g. a value of 100 sets 50 and a value of 7 sets 3.
			int minBarSize = value / coordinateCount;
			KnIChart.KNCoordinateAxisSetMinBarSize(handle, minBarSize);
		}
		/// <summary>
		/// The DDD label uses ColorList[colorIndex] and the AMA label uses the next colour; with
		/// needColorCount 2 those same two colours become iColors[0] and iColors[1], which
		/// ExecuteDraw assigns to LineColorOne and LineColorTwo.
		/// </summary>
		public override void SetLineStyle(KnColorStyle colorStyle, int colorIndex, int needColorCount)
		{
			iColors.Clear();
			dmaTitle.SetTextColor(colorStyle.ColorHead);
			ddd.SetTextColor(colorStyle.ColorList[colorIndex]);
			ama.SetTextColor(colorStyle.ColorList[colorIndex + 1]);
			//颜色索引后偏移
			for (int i = 0; i < needColorCount; i++)
			{
				iColors.Add(colorStyle.ColorList[colorIndex + i]);
			}
		}

		public override void UpdateTextData()
		{
			// Both labels come from one record at the last valid bar; only the DMA entry updates
			// them, and a null record leaves them as they were.
			foreach (var item in governing.indicators)
			{
				//获取最后一个有效指标
				int rIndex = KnIChart.KNIndicatorGetLastIndex(candlestickHandle);//得到最后一个计算有效值
				IntPtr p = KnIChart.KNIndicatorGetDifferentOfMovingAverage(item.Value, rIndex);
				if (p == IntPtr.Zero)
				{
					continue;
				}
				KNDifferentOfMovingAverageData data =
					(KNDifferentOfMovingAverageData)Marshal.PtrToStructure(
						p, typeof(KNDifferentOfMovingAverageData));

				if (item.Key == textKey[0])
				{
					// minPriceChange serves as the numeric format string, so the number of
					// decimals shown follows whatever format it holds.
					ddd.UpdateText("DDD:", data.value.ddd.ToString(minPriceChange));
					ama.UpdateText("AMA:", data.value.ama.ToString(minPriceChange));
				}
			}
		}
		public override void GetPointDataInfo(Point p)
		{
			// Works like UpdateTextData but at the bar under pixel X; if no coordinate lies there,
			// nothing changes.
			IntPtr ip = KnIChart.KNCoordinateAxisGetCoordinateByPx(xAxisHandle, p.X);
			if (ip == IntPtr.Zero)
			{
				return;
			}
			KNCoordinateField field = (KNCoordinateField)Marshal.PtrToStructure(ip, typeof(KNCoordinateField));
			foreach (var item in governing.indicators)
			{
				IntPtr details = KnIChart.KNIndicatorGetDifferentOfMovingAverage( item.Value, field.index);
				if (details == IntPtr.Zero)
				{
					continue;
				}
				KNDifferentOfMovingAverageData data =
					(KNDifferentOfMovingAverageData)Marshal.PtrToStructure(
						details, typeof(KNDifferentOfMovingAverageData));

				if (item.Key == textKey[0])
				{
					ddd.UpdateText("DDD:", data.value.ddd.ToString(minPriceChange));
					ama.UpdateText("AMA:", data.value.ama.ToString(minPriceChange));
				}
			}
		}
		public override void ExecuteDraw(Graphics graphics, KnCandlestickStyle style, Rectangle rectangle)
		{
			//获取当前坐标轴有效个数
			int axisSize = KnIChart.KNCoordinateAxisSize(xAxisHandle);
			foreach (var item in governing.indicators.Values)
			{
				// Both colours are read from fixed positions 0 and 1 instead of advancing per
				// entry, so iColors must hold at least two entries, and every entry draws with the
				// same pair.
				lineStyle.LineColorOne = iColors[0];
				lineStyle.LineColorTwo = iColors[1];
				// Each segment joins bar i-1 to bar i, so nothing is drawn when the axis has fewer
				// than two coordinates.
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
					IntPtr prevCCI = KnIChart.KNIndicatorGetDifferentOfMovingAverage(item, kNCoordinateField.index);
					if (prevCCI == IntPtr.Zero)
					{
						continue;
					}
					KNDifferentOfMovingAverageData prev =
						(KNDifferentOfMovingAverageData)Marshal.PtrToStructure(prevCCI, typeof(KNDifferentOfMovingAverageData));

					//表示不显示，已经计算的
					if (prev.ama.x < 0)
					{
						continue;
					}
					//有效性
					if (!prev.ama.y.CheckDataValidity() || !prev.ddd.y.CheckDataValidity())
					{
						continue;
					}

					// Each of the two points is shifted and flipped separately: a rectangle X of
					// 20 moves an x of 5 to 25, and Y 0 with Height 100 maps a y of 40 to row 60.
					prev.ama.x += rectangle.X;
					prev.ama.y = (rectangle.Height + rectangle.Y - prev.ama.y);
					prev.ddd.x += rectangle.X;
					prev.ddd.y = (rectangle.Height + rectangle.Y - prev.ddd.y);

					//获取后一个点,有效性
					if (KnIChart.KNCoordinateAxisGetCoordinate(xAxisHandle, i) == IntPtr.Zero)
					{
						continue;
					}
					KNCoordinateField kNCoordinateField1 =
						(KNCoordinateField)Marshal.PtrToStructure(KnIChart.KNCoordinateAxisGetCoordinate(xAxisHandle, i),
						typeof(KNCoordinateField));
					//获取后一个数据
					IntPtr rearCCI = KnIChart.KNIndicatorGetDifferentOfMovingAverage(item, kNCoordinateField1.index);
					if (rearCCI == IntPtr.Zero)
					{
						continue;
					}
					KNDifferentOfMovingAverageData rear =
						(KNDifferentOfMovingAverageData)Marshal.PtrToStructure(rearCCI, typeof(KNDifferentOfMovingAverageData));

					
					rear.ama.x += rectangle.X;
					rear.ama.y = (rectangle.Height + rectangle.Y - rear.ama.y);
					rear.ddd.x += rectangle.X;
					rear.ddd.y = (rectangle.Height + rectangle.Y - rear.ddd.y);
					
					// AMA is drawn with LinePenTwo and DDD with LinePenOne, matching the order in
					// which the colours were set before the loop.
					graphics.DrawLine(lineStyle.LinePenTwo, prev.ama.x, prev.ama.y,
						rear.ama.x, rear.ama.y);
					graphics.DrawLine(lineStyle.LinePenOne, prev.ddd.x, prev.ddd.y,
		rear.ddd.x, rear.ddd.y);
				}
			}
		}
		/// <summary>
		/// Removes the three labels and calls the manager's Destroy with the factory handle, then
		/// returns the colour count from SetLineStyle.
		/// </summary>
		public override int Destroy()
		{
			textManagement.Destroy(dmaTitle);
			textManagement.Destroy(ddd);
			textManagement.Destroy(ama);

			governing.Destroy(factoryHandle);
			return iColors.Count();
		}
	}
}
