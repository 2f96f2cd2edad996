/*
 * Shows a fixed grid of drawing-tool icons on a panel, highlights the icon under the mouse and, on
 * a click, sends that tool's draw type or function-button type as a message to an adapter. On
 * Load, the form is placed relative to its owner and lineTools is filled with each tool's name,
 * kind, tooltip text and cell rectangle; then paint and mouse handlers are attached to pnlShow. A
 * full paint draws every cell into an off-screen bitmap. Mouse move and mouse leave redraw,
 * directly on the panel, only the cells whose isSelected flag changed. Icons are looked up by tool
 * name, with "_m" added while hovered, plus the current skin flag.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using DorriVik.KnCandlestick;
using DorriVik.BravaTor;
using ElteRio;
using ElteRio.UI;
using DorriVik;
using TorriBex.KnFrameForm;

namespace KNCandlestickMap.Ui
{
    /// <summary>
    /// 画线工具
    /// </summary>
    public partial class KnDrawLineTools : KnFrameForm
    {
        #region 私有变量

        /// <summary>
        /// 画线工具集合
        /// </summary>
        private Dictionary<String, LineTool> lineTools = new Dictionary<String, LineTool>();
        /// <summary>
        /// 样式
        /// </summary>
        private KnDrawLineToolsStyle style = new KnDrawLineToolsStyle();
        #endregion


        #region 构造函数
        /// <summary>
        /// Only builds the designer controls; lineTools stays empty and style keeps its default
        /// instance until Load and SetStyle run.
        /// </summary>
        public KnDrawLineTools()
        {
            InitializeComponent();
		}
		#endregion


        #region 属性事件处理代理
        public delegate void Btn_DrawClick(KnCustomDrawType type);
        public event Btn_DrawClick OnBtn_DrawClick;

        public delegate void SysbolToolSelect(KnCustomDrawType type, SysbolToolType sysbolType, Color foreColor, Color lineColor);
        public event SysbolToolSelect OnSysbolToolSelect;

        public delegate void FuncButtonClick(KnDrawLineFuncButton type);
        public event FuncButtonClick OnFuncButtonClick;
        #endregion


        #region 公共方法
        /// <summary>
        /// 设置样式
        /// </summary>
        public void SetStyle(KnDrawLineToolsStyle style)
        {
            // The stored style supplies PanelColor and PanelBorderColor to DrawLineTools and
            // DrawLineTool. This method requests no repaint itself, so cells already drawn keep
            // their old colors until they are painted again.
            this.style = style;
            //基本框体样式
            base.SetFrameStyle(style.KnDrawLineToolsFrameStyle);
        }
        #endregion


        #region 窗体事件
        /// <summary>
        /// 页面加载事件
        /// </summary>
        private void KnDrawLineTools_Load(object sender, EventArgs e)
        {
            // IniLocation runs before the tools are built because it only needs the form and owner
            // sizes. IniDrawLineTools uses Dictionary.Add, so running it a second time on the same
            // instance would throw on the duplicate keys.
            IniLocation();
            IniDrawLineTools();

            //设置工具条浮动提示样式
            toolTip.AutoPopDelay = 5000;
            // Delays are in milliseconds: the tip appears 100 ms after the pointer rests, and 300
            // ms pass before the next tip when moving between cells.
            toolTip.InitialDelay = 100;
            toolTip.ReshowDelay = 300;
            // ShowAlways lets the tip appear even when this tool window is not the active form.
            toolTip.ShowAlways = true;

            //被画出事件
            pnlShow.Paint += new PaintEventHandler(pnlShow_Paint);
            //鼠标移动事件
            pnlShow.MouseClick += new MouseEventHandler(pnlShow_MouseClick);
            // The mouse handlers are attached here rather than in the designer, so pnlShow reacts
            // to the mouse only after lineTools has been filled above.
            pnlShow.MouseMove += new MouseEventHandler(pnlShow_MouseMove);
            pnlShow.MouseLeave += new EventHandler(pnlShow_MouseLeave);
        }
        /// <summary>
        /// 初始化画板位置
        /// </summary>
        private void IniLocation()
        {
            //调整位置
            if (base.Owner == null)
            {
                // StartPosition is Manual, so this fixed screen point is used as given when there
                // is no owner.
                base.Location = new Point(200, 200);
            }
            else
            {
                // Aligns the right edge with the owner's right edge and centres the form
                // vertically. For example, an owner at (100,50) sized 800x600 and this 177x204
                // form give X = 100+800-177 = 723 and Y = 50+(600-204)/2 = 248, using integer
                // division.
                base.Location=new Point(base.Owner.Location.X + base.Owner.Width-base.Width, base.Owner.Location.Y +(base.Owner.Height-base.Height)/2);
            }
        }
        /// <summary>
        /// 被画出事件
        /// </summary>
        private void pnlShow_Paint(object sender, PaintEventArgs e)
        {
            // Every Paint redraws the whole grid, background and border from lineTools.
            DrawLineTools(e.Graphics);
        }
        #endregion


        #region 私有方法
        /// <summary>
        /// 鼠标移动事件
        /// </summary>
        private void pnlShow_MouseMove(object sender, MouseEventArgs e)
        {
            // Both flags are recomputed for each cell inside the loop, so their starting values
            // never matter.
            Boolean isSelected = false;
            Boolean isContinue = true;
            foreach (KeyValuePair<String, LineTool> item in this.lineTools)
            {
                isSelected = item.Value.rectangle.Contains(e.Location);
                // When a cell's hover state is unchanged, it is skipped. Moving inside one cell
                // therefore redraws nothing, while crossing from one cell to another redraws two:
                // the one left and the one entered.
                isContinue = item.Value.isSelected == isSelected;//选中状态没有改变
                if (isContinue) continue;

                // The flag is stored before redrawing because DrawLineTool reads isSelected to
                // pick the normal or the "_m" image.
                item.Value.isSelected = isSelected;

                //绘制图形
                using (Graphics cellGraphics = pnlShow.CreateGraphics()) DrawLineTool(cellGraphics, item.Value);

                //设置工具条 提示
                if (!isSelected)
                {
                    // Leaving a cell hides the tip. Entering one sets the tip to that tool's text,
                    // which GetTool filled from the enum reflection helpers.
                    toolTip.Hide(this.pnlShow);
                }
                else
                    toolTip.SetToolTip(pnlShow, item.Value.text);
            }
        }
        /// <summary>
        /// 鼠标移动事件
        /// </summary>
        private void pnlShow_MouseLeave(object sender, EventArgs e)
        {
            // Without this pass, the last hovered cell would stay highlighted after the pointer
            // leaves the panel, since MouseMove no longer fires.
            foreach (KeyValuePair<String, LineTool> item in this.lineTools)
            {
                //选中状态
                if (!item.Value.isSelected) continue;
                item.Value.isSelected = false;
                //绘制图形
                using (Graphics cellGraphics = pnlShow.CreateGraphics()) DrawLineTool(cellGraphics, item.Value);
            }
        }
        /// <summary>
        /// 鼠标移动事件
        /// </summary>
        private void pnlShow_MouseClick(object sender, MouseEventArgs e)
        {
            // Each cell is 25 pixels wide on a 27-pixel step, so cells never overlap and at most
            // one matches. A click in the 2-pixel gaps or margins sends nothing.
            foreach (KeyValuePair<String, LineTool> item in this.lineTools)
            {
                //没有选中
                if (!item.Value.rectangle.Contains(e.Location)) continue;
                //发送事件
                SendClickLineTool(item.Value);
                // Stops at the first hit, so each click sends at most one message.
                break;
            }
        }
        /// <summary>
        /// 初始化工具箱对象 需要绘画图的工具
        /// </summary>
        private void IniDrawLineTools()
        {
            // width is the square cell size, spaceWidth the gap between cells and space the outer
            // margin. Column c and row r land at (5 + c*27, 5 + r*27); for example Sine, at column
            // 4 and row 1, sits at (113, 32).
            Int32 width = 25;
            Int32 spaceWidth = 2;
            Int32 space = 5;
            // Each key equals the tool name, and that name also forms the image key in GetImage,
            // so a new tool needs matching images under its lowercased name.
            this.lineTools.Add("Trend", GetTool("Trend", 
                KnDrawLineBoxType.Line,
                KnCustomDrawType.Trend,
                KnDrawLineFuncButton.SetLine,
                new Rectangle(space + 0, space, width, width)));

            // Row 0 holds six tools in columns 0 to 5. The last column starts at x = 5+5*27 = 140
            // and ends at 165, inside the 173-pixel panel.
            this.lineTools.Add("Ray", GetTool("Ray", KnDrawLineBoxType.Line,KnCustomDrawType.Ray,
                KnDrawLineFuncButton.SetLine,new Rectangle(space + (spaceWidth + width) , space, width, width)));

            this.lineTools.Add("Segment", GetTool("Segment", KnDrawLineBoxType.Line,KnCustomDrawType.Segment,
                KnDrawLineFuncButton.SetLine,new Rectangle(space + 2 * (spaceWidth + width) , space, width, width)));

            this.lineTools.Add("Horizontal", GetTool("Horizontal", KnDrawLineBoxType.Line,KnCustomDrawType.Horizontal,
                KnDrawLineFuncButton.SetLine,new Rectangle(space + 3 * (spaceWidth + width) , space, width, width)));

            this.lineTools.Add("Vertical", GetTool("Vertical", KnDrawLineBoxType.Line,KnCustomDrawType.Vertical,
                KnDrawLineFuncButton.SetLine,new Rectangle(space + 4 * (spaceWidth + width) , space, width, width)));

            this.lineTools.Add("Lead", GetTool("Lead", KnDrawLineBoxType.Line,KnCustomDrawType.Lead,
                KnDrawLineFuncButton.SetLine,new Rectangle(space + 5 * (spaceWidth + width) , space, width, width)));

            /*------------------------------------*/

            this.lineTools.Add("PassWay", GetTool("PassWay", KnDrawLineBoxType.Line,KnCustomDrawType.PassWay,
                KnDrawLineFuncButton.SetLine,new Rectangle(space + 0, space + (spaceWidth + width) , width, width)));

            this.lineTools.Add("Fold", GetTool("Fold", KnDrawLineBoxType.Line,KnCustomDrawType.Fold,
                KnDrawLineFuncButton.SetLine,new Rectangle(space + (spaceWidth + width) , space + (spaceWidth + width) , width, width)));

            this.lineTools.Add("Rectangle", GetTool("Rectangle", KnDrawLineBoxType.Line,KnCustomDrawType.Rectangle,
                KnDrawLineFuncButton.SetLine,new Rectangle(space + 2 * (spaceWidth + width) , space + (spaceWidth + width) , width, width)));

            this.lineTools.Add("Triangle", GetTool("Triangle", KnDrawLineBoxType.Line,KnCustomDrawType.Triangle,
                KnDrawLineFuncButton.SetLine,new Rectangle(space + 3 * (spaceWidth + width) , space + (spaceWidth + width) , width, width)));

            this.lineTools.Add("Sine", GetTool("Sine", KnDrawLineBoxType.Line,KnCustomDrawType.Sine,
                KnDrawLineFuncButton.SetLine,new Rectangle(space + 4 * (spaceWidth + width) , space + (spaceWidth + width) , width, width)));

            this.lineTools.Add("ArcCircle", GetTool("ArcCircle", KnDrawLineBoxType.Line,KnCustomDrawType.ArcCircle,
                KnDrawLineFuncButton.SetLine,new Rectangle(space + 5 * (spaceWidth + width) , space + (spaceWidth + width) , width, width)));

            /*------------------------------------*/

            this.lineTools.Add("Gann", GetTool("Gann", KnDrawLineBoxType.Line,KnCustomDrawType.Gann,
                KnDrawLineFuncButton.SetLine,new Rectangle(space + 0, space + 2 * (spaceWidth + width) , width, width)));

            this.lineTools.Add("ResistanceSpeed", GetTool("ResistanceSpeed", KnDrawLineBoxType.Line,KnCustomDrawType.ResistanceSpeed,
                KnDrawLineFuncButton.SetLine,new Rectangle(space + (spaceWidth + width) , space + 2 * (spaceWidth + width) , width, width)));

            this.lineTools.Add("Arc", GetTool("Arc", KnDrawLineBoxType.Line,KnCustomDrawType.Arc,
                KnDrawLineFuncButton.SetLine,new Rectangle(space + 2 * (spaceWidth + width) , space + 2 * (spaceWidth + width) , width, width)));

            this.lineTools.Add("Circle", GetTool("Circle", KnDrawLineBoxType.Line,KnCustomDrawType.Circle,
                KnDrawLineFuncButton.SetLine,new Rectangle(space + 3 * (spaceWidth + width) , space + 2 * (spaceWidth + width) , width, width)));

            this.lineTools.Add("Ellipse", GetTool("Ellipse", KnDrawLineBoxType.Line,KnCustomDrawType.Ellipse,
                KnDrawLineFuncButton.SetLine,new Rectangle(space + 4 * (spaceWidth + width) , space + 2 * (spaceWidth + width) , width, width)));

            this.lineTools.Add("LinearRegression", GetTool("LinearRegression", KnDrawLineBoxType.Line,KnCustomDrawType.LinearRegression,
                KnDrawLineFuncButton.SetLine,new Rectangle(space + 5 * (spaceWidth + width) , space + 2 * (spaceWidth + width) , width, width)));

            /*------------------------------------*/

            this.lineTools.Add("RegressionPass", GetTool("RegressionPass", KnDrawLineBoxType.Line,KnCustomDrawType.RegressionPass,
                KnDrawLineFuncButton.SetLine,new Rectangle(space + 0, space + 3 * (spaceWidth + width) , width, width)));

            this.lineTools.Add("GoldRate", GetTool("GoldRate", KnDrawLineBoxType.Line,KnCustomDrawType.GoldRate,
                KnDrawLineFuncButton.SetLine,new Rectangle(space + (spaceWidth + width) , space + 3 * (spaceWidth + width) , width, width)));

            this.lineTools.Add("Rate", GetTool("Rate", KnDrawLineBoxType.Line,KnCustomDrawType.Rate,
                KnDrawLineFuncButton.SetLine,new Rectangle(space + 2 * (spaceWidth + width) , space + 3 * (spaceWidth + width) , width, width)));

            this.lineTools.Add("WaveRuler", GetTool("WaveRuler", KnDrawLineBoxType.Line,KnCustomDrawType.WaveRuler,
                KnDrawLineFuncButton.SetLine,new Rectangle(space + 3 * (spaceWidth + width), space + 3 * (spaceWidth + width) , width, width)));

            this.lineTools.Add("MeasureTarget", GetTool("MeasureTarget", KnDrawLineBoxType.Line,KnCustomDrawType.MeasureTarget,
                KnDrawLineFuncButton.SetLine,new Rectangle(space + 4 * (spaceWidth + width) , space + 3 * (spaceWidth + width) , width, width)));

            // The fourth grid row (row 3) ends here. Its y = 5+3*27 = 86.
            this.lineTools.Add("Period", GetTool("Period", KnDrawLineBoxType.Line,KnCustomDrawType.Period,
                KnDrawLineFuncButton.SetLine,new Rectangle(space + 5 * (spaceWidth + width) , space + 3 * (spaceWidth + width) , width, width)));

            /*------------------------------------*/

            this.lineTools.Add("FibonacciOrder", GetTool("FibonacciOrder", KnDrawLineBoxType.Line,KnCustomDrawType.FibonacciOrder,
                KnDrawLineFuncButton.SetLine,new Rectangle(space + 0, space + 4 * (spaceWidth + width) , width, width)));

            this.lineTools.Add("FibonacciExtrand", GetTool("FibonacciExtrand", KnDrawLineBoxType.Line,KnCustomDrawType.FibonacciExtrand,
                KnDrawLineFuncButton.SetLine,new Rectangle(space + (spaceWidth + width) , space + 4 * (spaceWidth + width) , width, width)));

            this.lineTools.Add("Sign", GetTool("Sign", KnDrawLineBoxType.Line,KnCustomDrawType.Sign,
                KnDrawLineFuncButton.SetLine,new Rectangle(space + 2 * (spaceWidth + width), space + 4 * (spaceWidth + width) , width, width)));

            this.lineTools.Add("Label", GetTool("Label", KnDrawLineBoxType.Line,KnCustomDrawType.Label,
                KnDrawLineFuncButton.SetLine,new Rectangle(space + 3 * (spaceWidth + width), space + 4 * (spaceWidth + width) , width, width)));

            // The fifth grid row (row 4) has only five tools, so column 5 of that row stays empty.
            this.lineTools.Add("Measure", GetTool("Measure", KnDrawLineBoxType.Line,KnCustomDrawType.Measure,
                KnDrawLineFuncButton.SetLine,new Rectangle(space + 4 * (spaceWidth + width), space + 4 * (spaceWidth + width) , width, width)));

            /*==================================================*/

            this.lineTools.Add("SetLine", GetTool("SetLine", KnDrawLineBoxType.FuncButton,KnCustomDrawType.Measure,
                KnDrawLineFuncButton.SetLine,new Rectangle(space + 0, space + 5 * (spaceWidth + width), width, width)));

            // The function buttons fill the last row at y = 5+5*27 = 140, ending at 165 inside the
            // 174-pixel panel. For FuncButton entries only buttonType is read, by GetTool and
            // SendClickLineTool. For Line entries only lineType is read, so their SetLine
            // buttonType is not used.
            this.lineTools.Add("Delete", GetTool("Delete", KnDrawLineBoxType.FuncButton, KnCustomDrawType.Measure,
                KnDrawLineFuncButton.Delete, new Rectangle(space + (spaceWidth + width), space + 5 * (spaceWidth + width), width, width)));

            this.lineTools.Add("DeleteAll", GetTool("DeleteAll", KnDrawLineBoxType.FuncButton, KnCustomDrawType.Measure,
                KnDrawLineFuncButton.DeleteAll, new Rectangle(space + 2 * (spaceWidth + width), space + 5 * (spaceWidth + width), width, width)));
        }
        /// <summary>
        /// 根据参数生成对象返回
        /// </summary>
        private LineTool GetTool(String name,KnDrawLineBoxType type, KnCustomDrawType lineType, KnDrawLineFuncButton buttonType, Rectangle rectangle)
        {
            // Builds one cell's data. isSelected keeps its default of false, so every cell starts
            // out unhighlighted.
            LineTool lineTool = new LineTool();
            lineTool.name = name;
            lineTool.type = type;
            lineTool.lineType = lineType;
            lineTool.buttonType = buttonType;
            // The tooltip text comes from whichever enum the box type makes meaningful. Any other
            // box type gets an empty tip.
            if (type == KnDrawLineBoxType.Line)
                lineTool.text = KnEnumReflection.ReflectionCustomDrawType(lineType);
            else if (type == KnDrawLineBoxType.FuncButton)
                lineTool.text = KnEnumReflection.ReflectionDrawLineFuncButton(buttonType);
            else lineTool.text = "";
            // The rectangle is in pnlShow client coordinates, matching the mouse event locations
            // and the panel Graphics used for drawing.
            lineTool.rectangle = rectangle;
            return lineTool;
        }
        /// <summary>
        /// 绘制画线工具
        /// </summary>
        private void DrawLineTools(Graphics graphics)
        {
            // The Bitmap constructor throws on a zero width or height, so painting is skipped
            // while the panel has no area.
            if (pnlShow.Width == 0||pnlShow.Height==0) return;
            // Everything is drawn into an off-screen bitmap first and copied to the screen once,
            // so the panel is not seen half-drawn.
            Bitmap bitmap = new Bitmap(pnlShow.Width,pnlShow.Height);
            Graphics imageGraphics = Graphics.FromImage(bitmap);
            
            /*创建背景颜色*/
            imageGraphics.Clear(style.PanelColor);

            Pen borderLinePen = new Pen(style.PanelBorderColor);
            // The size is reduced by one because DrawRectangle with a 1-pixel pen covers width+1
            // by height+1 pixels. The border is drawn before the loop, since DrawLineTool then
            // clips imageGraphics to each cell in turn.
            imageGraphics.DrawRectangle(borderLinePen, new Rectangle(0, 0, pnlShow.Width - 1, pnlShow.Height - 1));
            foreach (KeyValuePair<String, LineTool> item in this.lineTools)
            {
                DrawLineTool(imageGraphics, item.Value);
            }
            
            // The bitmap is copied before the pen, the bitmap Graphics and the bitmap itself are
            // disposed, because disposing the bitmap first would leave nothing to copy.
            graphics.DrawImage(bitmap, 0, 0);
            borderLinePen.Dispose();
            imageGraphics.Dispose();
            bitmap.Dispose();
        }
        /// <summary>
        /// 绘制单个画线工具
        /// </summary>
        private void DrawLineTool(Graphics graphics, LineTool lineTool)
        {
            // The clip confines the following Clear to this cell, so a single cell can be
            // repainted without wiping its neighbours or the border. The clip stays set on the
            // Graphics after the method returns.
            graphics.SetClip(lineTool.rectangle);
            graphics.Clear(style.PanelColor);

            // A hovered cell uses the image whose name ends in "_m"; for example Trend becomes
            // "Trend_m".
            String str = lineTool.name + (lineTool.isSelected ? "_m" : "");
            graphics.DrawImage(GetImage(str), lineTool.rectangle.Location);
        }
        /// <summary>
        /// 获取图形
        /// </summary>
        private Image GetImage(String name)
        {
            // The lookup key is the lowercased name followed by the skin flag's text, so "Trend_m"
            // is looked up as "trend_m" plus that flag.
            return KnDataCenter.GetImageMap(name.ToLower() + KnDataCenter.IndividualConfig.SkinFlag.ToString());
        }
        /// <summary>
        /// 发送画线工具事件通知
        /// </summary>
        private void SendClickLineTool(LineTool tool)
        {
            // The active adapter is fetched once for this form's Owner and used for both tool
            // kinds below.
            KnIAdapter adapter = InputManager.GetActiveAdapter(this.Owner);
            // A drawing tool sends its lineType with RECEIVEDRAWLINETYPE. A function button sends
            // its buttonType with RECEIVEDRAWLINEFUNCBUTTON below.
            if (tool.type == KnDrawLineBoxType.Line)
            {
                if (adapter != null)
                {
                    adapter.SendMessage(KnOperMessage.RECEIVEDRAWLINETYPE, new Object[] { tool.lineType });//发送【选定画线工具】消息
                }
                else if (this.Owner != null && this.Owner.GetType().Name.Contains("Client"))
                {//如果是客户端
                    // When there is no active adapter, a message goes to the default chart adapter
                    // only if the owner's type name contains "Client". Otherwise the click sends
                    // nothing.
                    KnAdapters.GetDefaultAdapter(KnAdapter.ADAPTERCHART).SendMessage(KnOperMessage.RECEIVEDRAWLINETYPE, new Object[] { tool.lineType });
                }
            }
            else if (tool.type == KnDrawLineBoxType.FuncButton)
            {
                if (adapter != null)
                {
                    // The payload is a one-element object array holding the function-button enum
                    // value, the same shape as the line-type message.
                    adapter.SendMessage(KnOperMessage.RECEIVEDRAWLINEFUNCBUTTON, new Object[] { tool.buttonType });//发送【选定功能按钮类型】消息
                }
                else if (this.Owner != null && this.Owner.GetType().Name.Contains("Client"))
                {//如果是客户端
                    KnAdapters.GetDefaultAdapter(KnAdapter.ADAPTERCHART).SendMessage(KnOperMessage.RECEIVEDRAWLINEFUNCBUTTON, new Object[] { tool.buttonType });
                }
            }
        }
        #endregion
    }
    /// <summary>
    /// 画线工具实体
    /// </summary>
    public class LineTool
    {
        /// <summary>
        /// 名称
        /// </summary>
        public String name { get; set; }
        /// <summary>
        /// 盒子类型
        /// </summary>
        public KnDrawLineBoxType type { get; set; }
        /// <summary>
        /// 画线类型
        /// </summary>
        public KnCustomDrawType lineType { get; set; }
        /// <summary>
        /// 按钮类型
        /// </summary>
        public KnDrawLineFuncButton buttonType { get; set; }
        /// <summary>
        /// 文本说明
        /// </summary>
        public String text { get; set; }
        /// <summary>
        /// 位置大小
        /// </summary>
        public Rectangle rectangle { get;set; }
        /// <summary>
        /// 选中状态
        /// </summary>
        public Boolean isSelected { get; set; }
    }
}
