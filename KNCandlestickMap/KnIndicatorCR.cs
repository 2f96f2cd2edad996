/*
 * Draws the CR indicator and three moving averages of it as four lines in a sub-chart, with a
 * title and one value label per line. SetIndicatorParam stores five parameters, and InitIndicator
 * builds the title from the first four. It then registers the CR series, followed by three CRMA
 * series that each name the CR key and share iParams[4]. Every manager entry is read through
 * KNIndicatorGetCR, and the entry's key decides which label the text methods update. SetLineStyle
 * must supply pen colours before ExecuteDraw runs, and Destroy releases the five labels and the
 * manager's series and returns the colour count.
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
	public class KnIndicatorCR : KnIndicator
	{
		/// <summary>
		/// Index 0 is not used as a series key; indexes 1 to 4 are the keys of the CR series and
		/// its three averages, and they pair in that order with the labels cr, crMA1, crMA2 and
		/// crMA3.
		/// </summary>
		private string[] textKey = new string[] { "CRtitle", "CR1", "CR2", "CR3", "CR4" };
		private KnTextElement crTitle = null;
		private KnTextElement cr = null;
		private KnTextElement crMA1 = null;
		private KnTextElement crMA2 = null;
		private KnTextElement crMA3 = null;
		//一个坐标标准
		private int coordinateCount = 3;
		public KnIndicatorCR(KnIndicatorManager governing,KnTextManagement textManagement) : base(governing,textManagement)
		{

		}
		public override void InitIndicator(IntPtr factoryHandle, IntPtr xAxisHandle, IntPtr yAxisHandle, IntPtr candlestickHandle)
		{
			this.factoryHandle = factoryHandle;
			this.xAxisHandle = xAxisHandle;
			this.yAxisHandle = yAxisHandle;
			this.candlestickHandle = candlestickHandle;
			// With parameters 26, 10, 20, 40 and 5 the title reads CR(26,10,20,40); iParams[4]
			// goes only to the series calls below.
			crTitle = new KnTextElement(string.Format("CR({0},{1},{2},{3})", (int)iParams[0], (int)iParams[1], (int)iParams[2], (int)iParams[3]), string.Empty);
			cr = new KnTextElement("CR:", "0.0000");
			crMA1 = new KnTextElement("CRMA1:", "0.0000");
			crMA2 = new KnTextElement("CRMA2:", "0.0000");
			crMA3 = new KnTextElement("CRMA3:", "0.0000");

			// The CR series is created first under CR1, and each CRMA call passes CR1 as its last
			// argument along with its own period from iParams[1], [2] or [3].
			governing.CreateCR(textKey[1], factoryHandle, xAxisHandle, yAxisHandle, (int)iParams[0], (int)iParams[4]);
			governing.CreateCRMA(textKey[2], factoryHandle, xAxisHandle, yAxisHandle, (int)iParams[1], (int)iParams[4], textKey[1]);
			governing.CreateCRMA(textKey[3], factoryHandle, xAxisHandle, yAxisHandle, (int)iParams[2], (int)iParams[4], textKey[1]);
			governing.CreateCRMA(textKey[4], factoryHandle, xAxisHandle, yAxisHandle, (int)iParams[3], (int)iParams[4], textKey[1]);


			textManagement.CreateText(crTitle);
			textManagement.CreateText(cr);
			textManagement.CreateText(crMA1);
			textManagement.CreateText(crMA2);
			textManagement.CreateText(crMA3);
		}
		public override void SetMinBarSize(IntPtr handle, int value)
		{
			// Integer division by coordinateCount, e.g. a value of 90 sets 30 and a value of 100
			// sets 33.
			int minBarSize = value / coordinateCount;
			KnIChart.KNCoordinateAxisSetMinBarSize(handle, minBarSize);
		}
		public override void SetIndicatorParam(params object[] iparams)
		{
			// A count other than five, or a first or second parameter that does not parse as an
			// integer, logs an error and returns with iParams unchanged.
			if (iparams.Count() != 5)
			{
				IxveZa.Write(IxveZaEnum.ERROR, "ema indicator params error:{0}", iparams);
				return;
			}
			int tp = 0;
			if (!Int32.TryParse(iparams[0].ToString(), out tp)
				|| !Int32.TryParse(iparams[1].ToString(), out tp))
			{
				IxveZa.Write(IxveZaEnum.ERROR, "ema indicator params not is int:{0},{1},{2}", iparams[0].ToString(), iparams[1].ToString(), iparams[2].ToString());
				return;
			}
			iParams = iparams;
		}
		public override void UpdateTextData()
		{
			// Reads every entry at the last valid bar; an entry with no data there is skipped, and
			// its label keeps the old text.
			foreach (var item in governing.indicators)
			{
				//获取最后一个有效指标
				int rIndex = KnIChart.KNIndicatorGetLastIndex(candlestickHandle);//得到最后一个计算有效值
				IntPtr p = KnIChart.KNIndicatorGetCR(item.Value, rIndex);
				if (p == IntPtr.Zero)
				{
					continue;
				}
				KNCRData data =
					(KNCRData)Marshal.PtrToStructure(
						p, typeof(KNCRData));


				//判断是哪一个指标
				if (item.Key == textKey[1])
				{
					cr.UpdateText("CR:", data.value.ToString("f4"));
				}
				else if (item.Key == textKey[2])
				{
					crMA1.UpdateText("CRMA1:", data.value.ToString("f4"));
				}
				else if (item.Key == textKey[3])
				{
					crMA2.UpdateText("CRMA2:", data.value.ToString("f4"));
				}
				else if (item.Key == textKey[4])
				{
					crMA3.UpdateText("CRMA3:", data.value.ToString("f4"));
				}
			}
		}
		public override void GetPointDataInfo(Point p)
		{
			// Routes keys to labels in the same way as UpdateTextData, but takes the bar index
			// from the coordinate under pixel X; a null coordinate leaves every label unchanged.
			IntPtr ip = KnIChart.KNCoordinateAxisGetCoordinateByPx(xAxisHandle, p.X);
			if (ip == IntPtr.Zero)
			{
				return;
			}
			KNCoordinateField field = (KNCoordinateField)Marshal.PtrToStructure(ip, typeof(KNCoordinateField));
			foreach (var item in governing.indicators)
			{
				IntPtr cIr = KnIChart.KNIndicatorGetCR(item.Value, field.index);
				if (cIr == IntPtr.Zero)
				{
					continue;
				}
				KNCRData data =
					(KNCRData)Marshal.PtrToStructure(
						cIr, typeof(KNCRData));


				//判断是哪一个指标
				if (item.Key == textKey[1])
				{
					cr.UpdateText("CR:", data.value.ToString("f4"));
				}
				else if (item.Key == textKey[2])
				{
					crMA1.UpdateText("CRMA1:", data.value.ToString("f4"));
				}
				else if (item.Key == textKey[3])
				{
					crMA2.UpdateText("CRMA2:", data.value.ToString("f4"));
				}
				else if (item.Key == textKey[4])
				{
					crMA3.UpdateText("CRMA3:", data.value.ToString("f4"));
				}
			}
		}
		/// <summary>
		/// The four value labels take ColorList[colorIndex] through ColorList[colorIndex + 3], so
		/// ColorList needs at least colorIndex + 4 entries even when needColorCount is smaller;
		/// with colorIndex 1 and needColorCount 4, iColors holds ColorList[1] to ColorList[4],
		/// which match the label colours.
		/// </summary>
		public override void SetLineStyle(KnColorStyle colorStyle, int colorIndex, int needColorCount)
		{
			iColors.Clear();
			crTitle.SetTextColor(colorStyle.ColorHead);
			cr.SetTextColor(colorStyle.ColorList[colorIndex]);
			crMA1.SetTextColor(colorStyle.ColorList[colorIndex + 1]);
			crMA2.SetTextColor(colorStyle.ColorList[colorIndex + 2]);
			crMA3.SetTextColor(colorStyle.ColorList[colorIndex + 3]);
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
				// Each manager entry advances to the next iColors entry, so needColorCount must be
				// at least the number of entries, which is four after InitIndicator.
				lineStyle.LineColor = iColors[colorIndex++];
				// Each pass joins bar i-1 to bar i; a null coordinate, a null value, a negative x
				// or an invalid y on the earlier point skips only that segment.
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
					IntPtr prevCCI = KnIChart.KNIndicatorGetCR(item, kNCoordinateField.index);
					if (prevCCI == IntPtr.Zero)
					{
						continue;
					}
					KNCRData prev =
						(KNCRData)Marshal.PtrToStructure(prevCCI, typeof(KNCRData));

					//表示不显示，已经计算的
					if (prev.position.x < 0 )
					{
						continue;
					}
					//有效性
					if (!prev.position.y.CheckDataValidity())
					{
						continue;
					}
					// Shifts x into the rectangle and turns the stored y into a pixel row: with
					// rectangle Y 0 and Height 120, a y of 30 becomes row 90.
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
					IntPtr rearCCI = KnIChart.KNIndicatorGetCR(item, kNCoordinateField1.index);
					if (rearCCI == IntPtr.Zero)
					{
						continue;
					}
					KNCRData rear =
						(KNCRData)Marshal.PtrToStructure(rearCCI, typeof(KNCRData));

					rear.position.x += rectangle.X;
					rear.position.y = (rectangle.Height + rectangle.Y - rear.position.y);

					graphics.DrawLine(lineStyle.LinePen, prev.position.x, prev.position.y,
						rear.position.x, rear.position.y);
				}
			}
		}
		/// <summary>
		/// Destroys all five labels and calls the manager's Destroy with the factory handle, then
		/// returns how many colours SetLineStyle stored.
		/// </summary>
		public override int Destroy()
		{
			textManagement.Destroy(crTitle);
			textManagement.Destroy(cr);
			textManagement.Destroy(crMA1);
			textManagement.Destroy(crMA2);
			textManagement.Destroy(crMA3);

			governing.Destroy(factoryHandle);
			return iColors.Count();
		}
	}
}
