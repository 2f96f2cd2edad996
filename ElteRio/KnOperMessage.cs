using System;
using System.Collections.Generic;

namespace ElteRio
{
    /// <summary>
    /// Operation codes passed between UI modules. The parameter shapes in each comment are a
    /// contract between sender and handler, so changing one means updating both sides. Members are
    /// numbered by position, so add new ones only at the end; an insert shifts every later value.
    /// </summary>
    public enum KnOperMessage
    {
        /// <summary>
        /// Zero-valued default, so an uninitialised message reads as unknown instead of as a real
        /// command.
        /// </summary>
        UNKNOWN,
        /// <summary>
        /// 切换合约
        /// </summary>
        CUTCHART,
        /// <summary>
        /// 切换默认合约
        /// object:Chart对象;object:返回切换到的默认指定合约
        /// </summary>
        CUTINSTRUMENT,
        /// <summary>
        /// 买卖一价差显示
        /// param1:价差点位(uint);
        /// param2:显示类型(byte) EnumHandicapShowType:0:最新价,1:均价,2:价差
        /// </summary>
        SETHANDICAPSTYLE,
        /// <summary>
        /// 切换子图指标
        ///  Chart对象;切换子图 KN_EnumSubIndicatorType.type
        /// </summary>
        CUTINDICATOR,
        /// <summary>
        /// 切换主图指标
        /// object:Chart对象;Int32:KN_EnumMainIndicator.type
        /// </summary>
        CUTPERIODUNIT,
        /// <summary>
        /// Applies a custom K-line period.
        /// </summary>
        CUSTOMCYCLE,
        /// <summary>
        /// 自定义k线周期,弹出对话框 
        /// param1:chart对象
        /// </summary>
        SELECTCANLESTICKDATA,
        /// <summary>
        /// K线图表快捷键 new int[]{ direction= 1 左 | 2 右};
        /// new int[] { direction = 3|4, speed };
        /// </summary>
        SCROLLCHART,
        /// <summary>
        /// K线图表快捷键 滚动幅度 new int[]{wight};
        /// </summary>
        SCROLLCHARTSCROLL,
        /// <summary>
        /// 缩放十字图表 new int[]{ direction = 1 放大 | 2 缩小 ,width}
        /// </summary>
        ZOOMCHART,
        /// <summary>
        /// 切换弹出层样式 : param1:弹出层:(AssisLayerMapKey) ; param2:样式:(UInt16)
        /// </summary>
        SWITCHLAYER,
        /// <summary>
        /// 获取分时图表当前合约 BaseInstrument 参 13 -17
        /// </summary>
        GETTICKINSTRUMENT,
        /// <summary>
        /// 获取最后一个K线周期(type:ushort,interval:ushort) 参 1
        /// </summary>
        GETCANDLESTICKINSTRUMENT,
        /// <summary>
        /// 更改分时图分钟图样式(曲线,柱线) : param1:type(short) 2分钟 | 6六分钟
        /// </summary>
        SETTICKSTYLE,
        /// <summary>
        /// 更改K线样式: param1: 
        ///        type = 蜡烛图(1) *美国线(2) 空心 实心 小背景 大背景
        /// </summary>
        SETCANDLESTICKSTYLE,
        /// <summary>
        /// 区间统计 double
        /// </summary>
        INTERVALSTATISTICS,
        /// <summary>
        /// 更改交易网关 (string)
        /// </summary>
        CHANGEEXCHANGE,
        /// <summary>
        /// 改变分格类型 (EnumForm.type)
        /// </summary>
        CHANGESIZERTYPE,
        /// <summary>
        /// 设置gird列表横向滚动条位置. double
        /// </summary>
        SETGRIDHSCROLLVALUE,
        /// <summary>
        /// 设置GIRD列表 0行的选中项. MarketSelectedOrderRowArgs
        /// </summary>
        CHANGESELECTEDROW,
        /// <summary>
        /// GIRD列表 0行的选中项. out MarketSelectedOrderRowArgs
        /// </summary>
        GETSELECTEDROW,
        /// <summary>
        /// 指定GIRD列表 0行的主数据行列表 out DetailDataRow
        /// </summary>
        GETDEFAULTROW,
        /// <summary>
        /// 生成KEY out string
        /// </summary>
        GETENVIRONMENTKEY,
        /// <summary>
        /// 获取自选分组合约列表
        ///返回新建合约信息列表 (string environmentKey, IEnumerable InstrumentList ,out BaseInstrument[])
        /// </summary>
        GETOPTIONALINSTRUMENTS,
        /// <summary>
        /// 行情表一级菜单弹出系统样式菜单. bool
        /// </summary>
        SETMARKETGRIDSTYLE,
        /// <summary>
        /// 行情表一级菜单弹出BASE的显示样式菜单. bool
        /// </summary>
        SETMARKETGRIDFORMSTYLE,
        /// <summary>
        /// 显示列菜单的打开、关闭 bool
        /// </summary>
        OPENSETCOLUMNSTYLE,
        /// <summary>
        /// 显示浮动菜单颜色. byte
        /// </summary>
        SETAFTERWARDSTIPSTYLE,
        /// <summary>
        /// 设置分格选中GRID. SizerGridProfile
        /// </summary>
        SETSIZERSELECTED,
        /// <summary>
        /// 设置分格选中Base. SizerProfile
        /// </summary>
        SETSIZERALLSELECTED,
        /// <summary>
        /// 设置行情界面垂直滚动条位置 VertPageScrollInfo
        /// </summary>
        SETSCROLLVALUE,
        /// <summary>
        /// 设置行情界面单列宽度是否由设置获得 bool
        /// </summary>
        SETSCROLLWIDTHVALID,
        /// <summary>
        /// 设置行情界面垂直滚动条是否显示 bool
        /// </summary>
        SETSIZERSCROLLBARVISIBLE,
        /// <summary>
        /// 滚动移动到指定合约
        /// </summary>
        SETPRODUCTSIZERVISIBLE,
        /// <summary>
        /// 弹出出信号框. (AssisLayerMapKey) XXXCOnfig.API.ADDORDELLAYER
        /// </summary>
        ADDORDELLAYER,
        /// <summary>
        /// 行情中添加委托列表列.用于添加在后面 (String,Int32,Boolean)
        /// </summary>
        APPENDCONTROL,
        /// <summary>
        /// 设置底部显示的TAB页.ushort
        /// </summary>
        SETTABSELECTED,
        /// <summary>
        /// 底部的TAB打开,关闭 .bool
        /// </summary>
        SETALLTABSELECTED,
        /// <summary>
        /// 获取底部选中的TAB .out to (MainTabRecordType)
        /// </summary>
        GETSELECTEDTAB,
        /// <summary>
        /// 获取最后一次点击的分格.  out to (SizerGridProfile);
        /// </summary>
        GETLASTSELECTGRID,
        /// <summary>
        /// 获取最后一次点击的标签
        /// </summary>
        GETLASTSELECTTAB,
        /// <summary>
        /// 底部的Tab标签设置. UInt16
        /// </summary>
        SETTABSTYLE,
        /// <summary>
        /// 切换显示盘口 bool
        /// </summary>
        SETHANDICAPVISIBLE,
        /// <summary>
        /// 从行情表中的委托列表中获取合约放入到委托窗口(SizeType,BaseInstrument)
        /// XXXconfig.API.;CUTTABTOSETORDERINSERT
        /// </summary>
        CUTTABTOSETORDERINSERT,
        /// <summary>
        /// 设置功能栏ITEM 的打开 关闭 (System.Type,Boolean);
        /// </summary>
        SETTOOLITEMSELECTED,
        /// <summary>
        /// 设置功能栏ITEM 的全部打开 关;
        /// </summary>
        SETALLTOOLITEMSELECTED,
        /// <summary>
        /// 向行情添加自选合约 .BaseInstrument 
        /// XXXconfig.API.;ADDMARKETOPTIONAL;
        /// </summary>
        ADDMARKETOPTIONAL,
        /// <summary>
        /// 获取分时图表当前合约;object:Manage对象;out:返回K线周期信息
        /// </summary>
        GETPERIODUNIT,
        /// <summary>
        /// 删除自选合约;BaseInstrument
        /// </summary>
        REMOVEMARKETOPTIONAL,
        /// <summary>
        /// 设置功能栏风格
        /// </summary>
        SETTOOLSTYLE,
        /// <summary>
        /// 设置页面风格
        /// </summary>
        SETFRAMESTYLE,
        /// <summary>
        /// 设置分格风格
        /// </summary>
        SETSIZERSTYLE,
        /// <summary>
        /// 行情切换合约  BaseInstrument
        /// </summary>
        MARKETCUTINSTRUMENT,
        /// <summary>
        /// 持仓切换合约 BaseInstrument
        /// </summary>
        POSITIONCUTINSTRUMENT,
        /// <summary>
        /// 行情表中委托列表切换合约(按合约大小) BaseInstrument
        /// XXXConfig.API.;CUTINSTRUMENTTOSETORDERINSERT
        /// </summary>
        CUTINSTRUMENTTOSETORDERINSERT,
        /// <summary>
        /// (委托)打开快速委托 (MarketFormType,ProductProfileInfo,BaseInstrument);
        /// </summary>
        SHORTCUTTOSETORDERINSERT,
        /// <summary>
        /// 委托窗口通过合约列表切换合约 BaseInstrument
        /// XXXCOnfig.API.ORDERINSERTCUTINSTRUMENT
        /// </summary>
        ORDERINSERTCUTINSTRUMENT,
        /// <summary>
        /// 根据行情选中合约--指定第一个选定的合约 BaseInstrument
        /// </summary>
        CUTMARKETINSTRUMENT,
        /// <summary>
        /// 根据行情选中合约--指定第一个选定的合约 BaseInstrument
        /// </summary>
        CUTMARKETROW0,
        /// <summary>
        /// 设置系统参数样式 (SystemParamStyle)
        /// </summary>
        SETSYSTEMPARAMS,
        /// <summary>
        /// 设置品种参数样式  (ProductParamStyle)
        /// </summary>
        SETPRODUCTPARAMS,
        /// <summary>
        /// 设置持仓表格风格 (PositionStyle)
        /// </summary>
        SETPOSITIONSTYLE,
        /// <summary>
        /// 设置委托 表格风格 (DelegateStyle)
        /// </summary>
        SETDELEGATESTYLE,
        /// <summary>
        /// 设置成交 表格风格 (RecordStyle)
        /// </summary>
        SETRECORDSTYLE,
        /// <summary>
        /// 设置条件 表格风格 (ConditionStyle)
        /// </summary>
        SETCONDITIONSTYLE,
        /// <summary>
        /// 设置委托窗口风格 (OrderPlateStyle)
        /// </summary>
        SETORDERPLATESTYLE,
        /// <summary>
        /// 设置资金明细表格风格 (FundDetailStyle)
        /// </summary>
        SETFUNDDETAILSTYLE,
        /// <summary>
        /// 设置状态栏风格 (BottomStatusStyle)
        /// </summary>
        SETBOTTOMSTATUSSTYLE,
        /// <summary>
        /// 设置交易树风格 (MenuStyle)
        /// </summary>
        SETMENUSTYLE,
        /// <summary>
        /// 获取交易服框
        /// </summary>
        GETSERVERS,
        /// <summary>
        /// 黄金差异 (GoldTreatyBoundage)
        /// </summary>
        DISCREPANCYGOLD,
        /// <summary>
        /// 交易所黄金进金
        /// </summary>
        INTOGOLD,
        /// <summary>
        /// 绑定银行卡
        /// </summary>
        BINDING,
        /// <summary>
        /// 解绑银行卡
        /// </summary>
        UNBUNDLING,
        /// <summary>
        /// 申请黄金
        /// </summary>
        REQUESTGOLD,
        /// <summary>
        /// 获取资金ID(AccountFund) 和 账户绑定的银行ID(string[])
        /// </summary>
        SELECTACCOUNTBANKS,
        /// <summary>
        /// 获取可绑定的银行ID(string[])
        /// </summary>
        SELECTAVAILABLEBANKS,
        /// <summary>
        /// 止损止盈参数设置(StopLossParams)
        /// </summary>
        STOPLOSSPARAMSET,
        /// <summary>
        /// 设置止损止盈 (StopLossPointInfo)
        /// </summary>
        STOPLOSSPOINNTSET,
        /// <summary>
        /// 风险点类型 (RiskPointStyle)
        /// </summary>
        RISKPOINTSTYLE,
        /// <summary>
        /// 风控设置 (StopLossParams)
        /// </summary>
        RISKSET,
        /// <summary>
        /// 持仓详情 
        /// </summary>
        POSITIONINFO,
        /// <summary>
        /// 历史结算查询 (QryEndDate)
        /// </summary>
        HISSETTLEMENT,
        /// <summary>
        /// 修改密码 (Bool)已经修改密码 未修改密码 (ModiftyPassword)
        /// </summary>
        MODIFYPWD,
        /// <summary>
        /// 登录结算单 (SettlementParams)
        /// </summary>
        SETTLEMENT,
        /// <summary>
        /// 设置结算 (SettlementStyle)
        /// </summary>
        SETSETTLEMENTSTYLE,
        /// <summary>
        /// 弹出自动结果消息 (string)
        /// </summary>
        GETAUTORESULT,
        /// <summary>
        /// 展示下单件配置区 (ProductShortCutInfo)
        /// </summary>
        SHOWPRODUCTSHORTCUT,
        /// <summary>
        /// 展示品种默认手数配区   (ProductDefaultVolumeInfo)
        /// </summary>
        SHOWPRODUCTDEFAULTVOLUME,
        /// <summary>
        /// 展示交易配置*系统参数
        /// </summary>
        SHOWSYSTEMPARAMS,
        /// <summary>
        /// 设置品种快捷键样式(ProductShortCutStyle)
        /// </summary>
        SETPRODUCTSHORTCUTSTYLE,
        /// <summary>
        /// 设置风控设置样式 (RiskSetStyle)
        /// </summary>
        SETRISKSETSTYLE,
        /// <summary>
        /// 设置品种默认手数样式 (ProductDefaultVolumeStyle)
        /// </summary>
        SETPRODUCTDEFAULTVOLUMESTYLE,
        /// <summary>
        /// 设置系统参数 (SystemParamsStyle)
        /// </summary>
        SETSYSTEMPARAMSSTYLE,
        /// <summary>
        /// 风控台账; (ProductShortCutInfo)
        /// </summary>
        SHOWRISKBOOK,
        /// <summary>
        /// 风控台账样式;(RiskBookStyle)
        /// </summary>
        SETRISKBOOKSTYLE,
        /// <summary>
        /// 交易止损确认弹窗;(StopLossConfirmStyle)
        /// </summary>
        STOPLOSSCONFIRM,
        /// <summary>
        /// 软键盘外观;(KeyBoardStyle)
        /// </summary>
        SETKEYBOARDSTYLE,
        /// <summary>
        /// 弹出软键盘; ( param1:switch i , param2:string format .format c# ) 
        /// </summary>
        KEYBOARD,
        /// <summary>
        /// 软键盘值(uint);
        /// </summary>
        KEYBOARDVALUE,
        /// <summary>
        /// 软键盘点击; 返回小键盘值,0 ,上,1 下,2 左,3 右
        /// </summary>
        KEYDOWN,
        /// <summary>
        /// 软键盘弹起
        /// </summary>
        KEYUP,
        /// <summary>
        /// 软键盘回车(按下) ; 返回小键盘值,0 ,上,1 下
        /// </summary>
        KEYENTER,
        /// <summary>
        /// 小键盘按键 返回字典值下标
        /// </summary>
        LETTERKEYDOWN,
        /// <summary>
        /// Backspace on the soft keypad.
        /// </summary>
        BACKSPACE,
        /// <summary>
        /// 小键盘关闭
        /// </summary>
        KEYBOARDCLOSE,
        /// <summary>
        /// 获取小键盘开关状态
        /// </summary>
        GETKEYBOARDFLAG,
        /// <summary>
        /// 获取小键盘值 
        /// </summary>
        GETKEYBOARDTEXTVALUE,
        /// <summary>
        /// 价格线样式 (PositionLineStyle)
        /// </summary>
        SETPOSITIONLINESTYLE,
        /// <summary>
        /// 条件参考线样式 (ConditionLineStyle)
        /// </summary>
        SETCONDITIONLINESTYLE,
        /// <summary>
        /// 划线菜单弹出; 鼠标位置; 或值键盘和鼠标 , Point point , KeyboardMouseType type
        /// </summary>
        SHOWDRAWLINE,
        /// <summary>
        /// 关闭划线菜单
        /// </summary>
        CLOSEDRAWLINE,
        /// <summary>
        /// 画线  绘制模型 (DrawLine)
        /// </summary>
        DRAWLINE,
        /// <summary>
        /// 划线样式 (DrawLineStyle)
        /// </summary>
        DRAWLINESTYLE,
        /// <summary>
        /// 标记行情需要刷新
        /// </summary>
        REFRESH,
        /// <summary>
        /// 显示DATAGRID样式窗口  参数1:gridName,参数2:(SizerType)
        /// </summary>
        SHOWSETGRIDSTYLEFORM,
        /// <summary>
        /// 显示DATAGRID列配置窗口 参数1:gridName,参数2:(SizerType)
        /// </summary>
        SHOWSETGRIDCOLUMNFORM,
        /// <summary>
        /// 设置DATAGRID样式窗口样式
        /// </summary>
        SETGRIDSTYLEFORMSTYLE,
        /// <summary>
        /// 设置DATAGRID列配置窗口样式
        /// </summary>
        SETGRIDCOLUMNFORMSTYLE,
        /// <summary>
        /// 获取DataGrid样式配置 参数1:功能窗口类型(SizerType string),参数2: Column 名(nullStyle<=>群Style<=>群ColumnStyle),out object:SetGridStyle
        /// </summary>
        GETSETGRIDSTYLE,
        /// <summary>
        /// 获取DataGrid列 功能窗口类型
        /// </summary>
        GETSETGRIDCOLUMNSTYLES,
        /// <summary>
        /// 设置断开连接窗口(bool:启用 断开,bool 启用重新连接来、DisconnectFormStyle)
        /// </summary>
        SETDISCONNECTSTYLE,
        /// <summary>
        /// 弹出产品选择
        /// </summary>
        SHOWFLATSELECT,
        /// <summary>
        /// 设置产品选择窗口的样式
        /// </summary>
        SETFLATSELECTSTYLE,
        /// <summary>
        /// 弹出公告窗口
        /// </summary>
        SHOWNOTICECOENTNT,
        /// <summary>
        /// 设置公告窗口的样式
        /// </summary>
        SETNOTICECOENTNT,
        /// <summary>
        /// 设置登陆窗口的样式
        /// </summary>
        SETTRADELOGINSTYLE,
        /// <summary>
        /// 设置登陆窗口的样式
        /// </summary>
        SHOWTRADELOGINFORM,
        /// <summary>
        /// 行情,爻位,布局(打开状态)save once
        /// </summary>
        GETBOTTOMSTATUSHEIGHT,
        /// <summary>
        /// 设置分格选中Base,  订阅模式
        ///参数1,SizerProfile
        // 参数2 订阅模式 方式 (0,替换模式.1追加式模式,2,减式模式)
        /// </summary>
        SETMODESUBSCRIPTION,
        /// <summary>
        /// 交易下拉框按键
        /// </summary>
        TRADECLICK,
        /// <summary>
        /// 布局下拉框按键
        /// </summary>
        LAYOUTCLICK,
        /// <summary>
        /// Shows or hides the trade area.
        /// </summary>
        SETTRADEVISIBLE,
        /// <summary>
        /// 设置行情系统参数,MarketSystemParamStyle,KNarrettekCandlestickSystemParamStyle,CandlestickTickSystemParamStyle
        /// </summary>
        SETMARKETSYSTEMPARAMS,
        /// <summary>
        /// 设置持仓页面参数,PositionSystemParamStyle
        /// </summary>
        SETPOSITIONSYSTEMPARAMS,
        /// <summary>
        /// 当行情表需要改变选中合约时返回此消息指示位置规范两种，实行切换合约，不可切换合约
        /// </summary>
        GETISCONFIRMTOSETGRID,
        /// <summary>
        /// 清空筛选器
        /// </summary>
        MARKETGRIDCLEARFITER,
        /// <summary>
        /// 获取默认界面的功能栏顺序
        /// </summary>
        GETDEFAULTSKINSTYLE,
        /// <summary>
        /// 展示菜单 Down
        /// </summary>
        SHOWTRADEMENU,
        /// <summary>
        /// 展示版权信息
        /// </summary>
        SHOWABOUT,
        /// <summary>
        /// 版权样式修改
        /// </summary>
        ABOUTSTYLE,
        /// <summary>
        /// 展示修改密码
        /// </summary>
        SETMODIFYPWDSTYLE,
        /// <summary>
        /// 历史结算 样式修改
        /// </summary>
        SETHISTORYSETTLEMENTSTYLE,
        /// <summary>
        /// 弹出窗口,可自动提示登入 (MenuType)
        /// </summary>
        OPENFORM,
        /// <summary>
        /// 设置设置 (MenuStyle)
        /// </summary>
        SETSTYLE,
        /// <summary>
        /// 色码配置改变
        /// </summary>
        INDIVIDUALCONFIGCHANGE,
        /// <summary>
        /// 是否快速委托 (委托下单)
        /// </summary>
        ORDERINSERTQUICK,
        /// <summary>
        /// 平移X
        /// </summary>
        SHIFTFORMSTYLE,
        /// <summary>
        /// 是否启用自选刷新
        /// </summary>
        ALLOWREFRESHOPTIONAL,
        /// <summary>
        /// 引用自选数据;(string,Baseinstrument)
        /// </summary>
        OPTIONALREFERDATA,
        /// <summary>
        /// 选择产品分格;(SizerGridProfile)
        /// </summary>
        SELECTPRODUCTSIZER,
        /// <summary>
        /// 设置分格的高度(SizerGrid,Int32);
        /// </summary>
        SETSIZERHEIGHT,
        /// <summary>
        /// 设置分格的高度(SizerType,GridType,Boolean);
        /// </summary>
        REVEICERSPINFOFIELD,
        /// <summary>
        /// 接收画线类型;(ReceiveDrawLineType)
        /// </summary>
        RECEIVEDRAWLINETYPE,
        /// <summary>
        ///  触发画线设置;(ReceiveDrawLineFunctionButton)
        /// </summary>
        RECEIVEDRAWLINEFUNCBUTTON,
        /// <summary>
        /// 触发条件参考线样式
        /// </summary>
        SENDSETCONDITIONSTYLE,
        /// <summary>
        /// 触发交易设置(模型) (P_KNDT_ConditionRiskDataField)
        /// </summary>
        SENDSETCONDITIONDATA,
        /// <summary>
        /// 触发设置结果 (LogInfoField)
        /// </summary>
        GETSETCONDITIONRESULT,
        /// <summary>
        /// 获取风控条件参考线样式
        /// </summary>
        GETSETCONDITIONDATA,
        /// <summary>
        /// 设置风控框样式
        /// </summary>
        SENDRISKCONDITIONTIPSTYLE,
        /// <summary>
        /// 触发风控
        /// </summary>
        OPENRISKCONDITIONTIP,
        /// <summary>
        /// 风控结果 (LogInfoField)
        /// </summary>
        GETRISKCONDITIONTIPRESULT,
        /// <summary>
        /// 行情表需要刷新
        /// </summary>
        SETMARKETNEEDREFRESH,
        /// <summary>
        /// 关闭绘画分时主界面的画线工具
        /// </summary>
        CLOSEDRAWLINETOOLS,
        /// <summary>
        /// 关闭子界面
        /// </summary>
        CLOSECHILDFORM,
        /// <summary>
        /// 清空画线
        /// </summary>
        CLEARALLLINES,
        /// <summary>
        /// 取消绘画条件线
        /// </summary>
        CANCLEDRAWINGCUSTOMLINE,
        /// <summary>
        /// Sets a property on a control.
        /// </summary>
        CHANGECONTROLPROPRETY,
        /// <summary>
        /// Brings this window to the front.
        /// </summary>
        SWITHTOTHISWINDOW,
        /// <summary>
        /// K线快捷键
        /// </summary>
        KEYBOARDEVENT,
        /// <summary>
        /// Gets the GUID of a window or chart.
        /// </summary>
        GETGUID,
        /// <summary>
        /// Gets the current instrument.
        /// </summary>
        GETINSTRUMENT,
        /// <summary>
        /// Sets the toolbar group.
        /// </summary>
        SETTOOLGROUP,

        /// <summary>
        /// Unsubscribes market data; pairs with SUB.
        /// </summary>
        UNSUB,
        SUB,
        /// <summary>
        /// Gets the current K-line period unit.
        /// </summary>
        GETUNIT,
        /// <summary>
        /// Clears the current instrument.
        /// </summary>
        CLEARINSTRUMENT,
        /// <summary>
        /// Sent by the main window's key handling (KnClient); no adapter acts on these yet, so
        /// they are dropped like any message an adapter does not handle.
        /// </summary>
        LOADOTHERINSTRUMENT,
        SETCONTINUECODE,
        SETFOCUSPNL,
        SHOWCHARTWINDOW,
        RESETEXITORDER,
        RESETCONDITIONORDER,
        SETSIZERBUTTONSTATUSCHART,
        TABVALUECHANGE,
        TABBINGBYBUTTON,
        POPUPCONTROL,
        /// <summary>
        /// Sent by the K-line and intraday chart menus (KnCandlestickMap, KnCustomCycle,
        /// KNTickMap) to tool-bar buttons and lists; no adapter acts on these yet.
        /// </summary>
        AddToNewBtn,
        MarketBtn,
        UpdateTradeButton,
        BtnMarket_Click,
        ExchangeSubWindow,
        UnmaskInvalidEvents,
        ReceiveMouseClick,
        /// <summary>
        /// Sent by the tool bars (KnTools, MultiViewTools) on every button click and on
        /// switching between the lists and the charts; no adapter acts on these yet, so they
        /// are dropped.
        /// </summary>
        REDRAWLINES,
        CLEARCHARTDATA,
        SETHANDLEBREAK,
        HIDEOPTIONAL,
        SELECTEDCOLUMNCHANGE,
        SHOWPOSITIONPANEL,
        TOOLBUTTONNOVISIBLE,
        VISIBLEMARKETWINDOW,
        /// <summary>
        /// Sent by the split windows (KNMultiWindow): a chart that loses the active pane stops its
        /// real-time timer; the history trades and orders of the active chart's instrument are
        /// requested (instrumentId, bool x4, KNTOffset, KNTDirection, KNTHedgeFlag, int, source).
        /// No adapter acts on these yet.
        /// </summary>
        REALTIMETIMERSTOP,
        REQUESTHISTORYDEALCONSIGN,
        /// <summary>
        /// Sent by the quote board (KNMarketGrid): an exchange's data arrived, and the workspace
        /// layout is reset before the intraday chart is shown. No adapter acts on these yet.
        /// </summary>
        SETEXCHANGERECEIVED,
        RESETSPACECONFIGURATION,
        /// <summary>
        /// Sent by the tab strip (KNTabControl) on a tab switch: the intraday chart hears which tab
        /// or instrument is visible (string, bool), the
        /// charts release their focus and auxiliary charts, and the expanded panel shows or hides
        /// its K-line box, trend menu and portable order book. No adapter acts on these yet.
        /// </summary>
        SETMARKETVISIBLE,
        RESETFOCUS,
        SETFOCUSDISPOSE,
        REMOVEAUXCHART,
        KLINEBOXVISIBLE,
        CHANGETRENDMENU,
        SWITCHPORTABLEDISK,
    }
}
