/*
 * Keeps a process-wide table of default branch lines for each drawing type. Each entry is a ratio
 * plus a flag saying whether that line is drawn. Default pen settings sit beside the table.
 * GetBranchLines hands out deep copies, GetCdCount hands out only the selected ratios, and
 * SetBranchLine replaces a type's list only when that type is already in the table. Save and Load
 * write and read the whole table as one binary file. Small serializable types for branch lines and
 * toolbar period buttons follow.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;

namespace DorriVik.KnCandlestick
{
    [Serializable]
    public class KnCustomLineStyle
    {

        /// <summary>
        /// A factory for a single branch line, used by the table initializer below.
        /// </summary>
        public static BranchLine IniBranchLine(float branchRatio, bool isSelected)
        {
            return new BranchLine { branchRatio = branchRatio, isSelected = isSelected };
        }

        public static List<BranchLine> GetBranchLines(KnCustomDrawType type)
        {
            List<BranchLine> items = new List<BranchLine>();

            // A type missing from the table yields an empty list, not null. The copies let callers
            // edit them without touching the defaults.
            if (HasBranchLine(type))
            {
                foreach (var item in drawLineTypeCdCount[type])
                {
                    items.Add(item.Copy());
                }
            }

            return items;
        }

        public static List<float> GetCdCount(KnCustomDrawType type)
        {
            List<float> items = new List<float>();

            if (drawLineTypeCdCount.ContainsKey(type))
            {
                // For Gann this yields 0.125, 0.25, 0.333 and 0.5. For FibonacciExtrand it yields
                // 1.618, 2, 2.618 and 3.618, because 0 and 1 are unselected. For PassWay it yields
                // an empty list, because none of its lines is selected.
                items = drawLineTypeCdCount[type].Where(a => a.isSelected).Select(b => b.branchRatio).ToList();
            }

            return items;
        }

        public static bool HasBranchLine(KnCustomDrawType type)
        {
            return drawLineTypeCdCount.ContainsKey(type);
        }

        public static void SetBranchLine(KnCustomDrawType type, List<BranchLine> branchLines)
        {
            // An unknown type is ignored, so this never adds a drawing type. The caller's list is
            // stored by reference, so the caller's later edits change the defaults.
            if (!drawLineTypeCdCount.ContainsKey(type))
            {
                return;
            }
            drawLineTypeCdCount[type] = branchLines;
        }

        public static void SaveDefaultLineStyle()
        {
            // Writes the whole current table, including any changes made through SetBranchLine.
            KnDealBinaryFile.SaveBinaryFile(drawLineTypeCdCount, filePath);
        }

        public static void LoadDefaultLineStyle()
        {
            // If the path check fails, the built-in table stays in use.
            if (!KnFileHelper.VerifyFilePath(filePath))
            {
                return;
            }

            // The loaded dictionary replaces the table wholesale, so types absent from the file
            // stop being reported by HasBranchLine.
            drawLineTypeCdCount = KnDealBinaryFile.LoadBinaryFile<Dictionary<KnCustomDrawType, List<BranchLine>>>(filePath); 
        }

        /// <summary>
        /// A relative path, resolved against the process's current working directory.
        /// </summary>
        private static string filePath = @".\DataConfig\DrawLineDefaultLineStyle.dat";

        public static Color lineColor = Color.FromArgb(200, 200, 200);
        public static DashStyle dashStyle = DashStyle.Solid;
        /// <summary>
        /// A dash pattern of 8 on and 4 off; the default dashStyle is Solid.
        /// </summary>
        public static float[] dashArray = new float[] { 8, 4 };
        public static float lineWidth = 1f;

        /// <summary>
        /// The keys decide which drawing types have branch lines. Each value lists ratios in order
        /// with their default drawn state; MeasureTarget, for example, has the ten steps 0 through
        /// 9, all drawn.
        /// </summary>
        public static Dictionary<KnCustomDrawType, List<BranchLine>> drawLineTypeCdCount = new Dictionary<KnCustomDrawType, List<BranchLine>>() {
        { KnCustomDrawType.PassWay, new List<BranchLine>{IniBranchLine(-1,false),IniBranchLine(2,false),IniBranchLine(3,false)}},
        { KnCustomDrawType.Gann, new List<BranchLine>{IniBranchLine(0.125f,true),IniBranchLine(0.25f,true),IniBranchLine(0.333f,true),IniBranchLine(0.5f,true)}},
        { KnCustomDrawType.ResistanceSpeed, new List<BranchLine>{IniBranchLine(0.333f,true),IniBranchLine(0.666f,true)}},
        { KnCustomDrawType.Arc, new List<BranchLine>{ IniBranchLine(0.382f,true),IniBranchLine(0.5f,true),IniBranchLine(0.618f,true)}},
        { KnCustomDrawType.GoldRate, new List<BranchLine>{IniBranchLine(0.2f,true),IniBranchLine(0.382f,true),IniBranchLine(0.5f,true),IniBranchLine(0.618f,true),IniBranchLine(0.8f,true)}},
        { KnCustomDrawType.Rate, new List<BranchLine>{IniBranchLine(0.25f,true),IniBranchLine(0.5f,true),IniBranchLine(0.75f,true)}},
        { KnCustomDrawType.WaveRuler, new List<BranchLine>{IniBranchLine(0f,true), IniBranchLine(0.382f,true),IniBranchLine(0.5f,true),IniBranchLine(0.618f,true),IniBranchLine(1f,true)}},
        { KnCustomDrawType.MeasureTarget, new List<BranchLine>{IniBranchLine(0f,true), IniBranchLine(1f,true),IniBranchLine(2f,true),IniBranchLine(3f,true),IniBranchLine(4f,true),IniBranchLine(5f,true),IniBranchLine(6f,true),IniBranchLine(7f,true),IniBranchLine(8f,true),IniBranchLine(9f,true)}},
        { KnCustomDrawType.FibonacciExtrand, new List<BranchLine>{IniBranchLine(0f,false), IniBranchLine(1f,false),IniBranchLine(1.618f,true),IniBranchLine(2f,true),IniBranchLine(2.618f,true),IniBranchLine(3.618f,true)}}
        };
    }

    [Serializable]
    public class BranchLine
    {
        public float branchRatio { get; set; }
        public bool isSelected { get; set; }

        public BranchLine Copy()
        {
            // Both members are value types, so the copy is fully independent.
            BranchLine newBranchLine = new BranchLine();
            newBranchLine.branchRatio = this.branchRatio;
            newBranchLine.isSelected = this.isSelected;
            return newBranchLine;
        }
    }

    /// <summary>
    /// 工具栏左侧周期定义
    /// </summary>
    [Serializable]
    public  class KnCustomPeriod
    {
        /// <summary>
        /// The period buttons shown in the toolbar, in list order.
        /// </summary>
        public  List<KnCustomButton> button = new List<KnCustomButton>();

        public KnCustomPeriod Copy()
        {
            KnCustomPeriod nbutton = new KnCustomPeriod();
            foreach (KnCustomButton item in button)
            {
                // Each button is rebuilt field by field, so the copy's buttons are distinct
                // objects.
                KnCustomButton newItem = new KnCustomButton();
                newItem.BtnText = item.BtnText;
                newItem.peroid = item.peroid;
                newItem.unit = item.unit;
                nbutton.button.Add(newItem);
            }
            return nbutton;
        }

    }

    /// <summary>
    /// 定义周期数据
    /// </summary>
    [Serializable]
    public class KnCustomButton
    {
        /// <summary>
        /// 按钮文本
        /// </summary>
        public string BtnText
        {
            get { return btnText; }
            set { btnText = value; }
        }
        /// <summary>
        /// 按钮文本
        /// </summary>
        private string btnText = string.Empty;
        /// <summary>
        /// 相应周期
        /// </summary>
        public int peroid =1;
        /// <summary>
        /// 周期单位
        /// </summary>
        public KNPeriodUnit unit = KNPeriodUnit.KN_PERIOD_MIN;

    }
}
