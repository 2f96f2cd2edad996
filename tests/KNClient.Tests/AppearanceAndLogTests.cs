using System;
using System.Drawing;
using System.IO;
using System.Linq;
using DorriVik;
using DorriVik.BravaTor;
using ElteRio;
using Xunit;

namespace KNClient.Tests
{
    /// <summary>The skins the menu 皮肤 switches between, and the log's close.</summary>
    public class AppearanceAndLogTests
    {
        [Fact]
        public void AMessageBoxStyleCopyHasFrameAndButtonsOfItsOwn()
        {
            var style = new KnMessageBoxStyle();
            Color frame = style.frameStyle.BackColor, button = style.buttonStyle.ButtonBackColor;
            KnMessageBoxStyle copy = style.Copy();
            copy.frameStyle.BackColor = copy.buttonStyle.ButtonBackColor = Color.Blue;
            Assert.Equal(frame, style.frameStyle.BackColor);
            Assert.Equal(button, style.buttonStyle.ButtonBackColor);
        }

        [Fact]
        public void SkinOneIsLightAndSkinTwoDarkWithReadableTextOnTheMainSurfaces()
        {
            // background and the text or lines drawn on it, per main surface; the K-line chart (3)
            // also draws its indicator labels (KnManagement's palette) and highest/lowest marks in
            // fixed colours, and the intraday chart (4) its split-drag line in white, so both
            // charts are dark in both skins
            var palette = new KnColorStyle();
            var surfaces = new Func<KnFormStyle, Color[]>[]
            {
                s => new[] { s.marketGridStyle.GridBackColor, s.marketGridStyle.GridForeColor },
                s => new[] { s.optionalGridStyle.GridBackColor, s.optionalGridStyle.GridForeColor },
                s => new[] { s.positionStyle.positionGridStyle.GridBackColor, s.positionStyle.positionGridStyle.GridForeColor },
                s => new[] { s.candlestickStyle.BackgroundStyle.BackgroundColor, s.candlestickStyle.BackgroundStyle.TextColor, s.candlestickStyle.CandlestickStyle.MaxminPen.Color, palette.ColorHead, palette.ColorList[0], palette.ColorList[1] },
                s => new[] { KnXmlHelper.DeserializeColor(s.tickStyle.BackgroundColor), s.tickStyle.TickTrendColor },
                s => new[] { s.handicapStyle.BackgroundColor, s.handicapStyle.levesStyle.TextFontColor },
            };
            foreach (int flag in new[] { 1, 2 })
            {
                // the file the main window loads for SkinFlag = flag
                KnDataCenter.GetFormSkin(Path.Combine(ProgramCopy.TestDir, "Skin", "Skin" + flag + ".xml"));
                for (int i = 0; i < surfaces.Length; i++)
                {
                    Color[] pair = surfaces[i](KnDataCenter.KnFormSkin);
                    string what = "skin " + flag + ", surface " + i + ": " + string.Join(" / ", pair);
                    Assert.True(flag == 1 && (i < 3 || i > 4) ? pair[0].GetBrightness() > 0.8 : pair[0].GetBrightness() < 0.2, what);
                    Assert.True(pair.Skip(1).All(c => Math.Abs(pair[0].GetBrightness() - c.GetBrightness()) > 0.45), what);
                }
                // the fund bar under the board stays light blue in both skins; its 0.00 values
                KnFundDetailStyle fund = KnDataCenter.KnFormSkin.fundDetailStyle;
                Assert.True(Math.Abs(fund.PnlBackColor.GetBrightness() - fund.EqualityColor.GetBrightness()) > 0.45, "skin " + flag + ", fund bar: " + fund.PnlBackColor + " / " + fund.EqualityColor);
            }
        }

        [Fact]
        public void AnEmptyLayoutFileLeavesTheMainWindowTheDefaultLayout()
        {
            // a close cut short leaves the file empty; the idle monitor and the close read the
            // layout after the load
            Directory.CreateDirectory("DataConfig");
            File.WriteAllBytes(Path.Combine("DataConfig", "Layout.dat"), new byte[0]);
            try
            {
                var client = new KnClient();
                Reflect.Call(client, "SetClient");
                Assert.NotNull(Reflect.Field(client, "layoutInfo"));
            }
            finally
            {
                File.Delete(Path.Combine("DataConfig", "Layout.dat"));
            }
        }

        [Fact]
        public void TheOrderBooksStyleCopyKeepsReplacedPens()
        {
            // the order book draws a copy of the skin's style (KnClient, DrateBexMap)
            var style = new DrateBexfactorStyle { BackgroundFramePen = new Pen(Color.Blue) };
            style.levesStyle.RisePen = new Pen(Color.Blue, 2);
            DrateBexfactorStyle copy = style.Copy();
            Assert.Equal(Color.Blue.ToArgb(), copy.BackgroundFramePen.Color.ToArgb());
            Assert.Equal(Color.Blue.ToArgb(), copy.levesStyle.RisePen.Color.ToArgb());
        }

        [Fact]
        public void TheLogEndsWithTheLastWholeLineWhenItCloses()
        {
            string dir = ProgramCopy.NewDir("log");
            string previous = Environment.CurrentDirectory;
            Environment.CurrentDirectory = dir;
            try
            {
                // as Program.Main opens it (seven lines of system information) and the main
                // window's close ends it
                IxveZa.IxveZa.InitIxveZa("", true);
                IxveZa.IxveZa.UnInitializeLog();
            }
            finally
            {
                Environment.CurrentDirectory = previous;
            }
            string text = File.ReadAllText(Directory.GetFiles(Path.Combine(dir, "Log")).Single());
            ProgramCopy.RemoveAll();

            Assert.EndsWith("\n", text);
            Assert.Equal(7, text.Split('\n').Count(line => line.Trim().Length > 0));
        }

        [Fact]
        public void TheLogThreadWritesBracesAsTheyAreAndGoesOn()
        {
            // JSON as a whole message and as a value the message names, on the thread Program.Main
            // starts
            var seen = new StringWriter();
            TextWriter console = Console.Out;
            Console.SetOut(seen);
            try
            {
                IxveZa.IxveZa.InitLogThread();
                IxveZa.IxveZa.Write(IxveZa.IxveZaEnum.Trace, "{\"code\":0}");
                IxveZa.IxveZa.Write(IxveZa.IxveZaEnum.ERROR, "[TradeApi] 报单错误：{0}", "{\"msg\":\"资金不足\"}");
                IxveZa.IxveZa.Write(IxveZa.IxveZaEnum.Trace, "end");
                TradeSession.WaitUntil(() => { lock (Console.Out) return seen.ToString().Contains("->end"); }, "the line after them");
            }
            finally
            {
                IxveZa.IxveZa.CloseLogThread();
                Console.SetOut(console);
            }
            Assert.Contains("->{\"code\":0}", seen.ToString());
            Assert.Contains("->[TradeApi] 报单错误：{\"msg\":\"资金不足\"}", seen.ToString());
        }

        [Fact]
        public void ALoginOpeningTheAccountsLogLosesNoLineTheLogThreadWrites()
        {
            string dir = ProgramCopy.NewDir("log");
            string previous = Environment.CurrentDirectory;
            Environment.CurrentDirectory = dir;
            var seen = new StringWriter();
            TextWriter console = Console.Out;
            Console.SetOut(seen);
            try
            {
                // the trade login opens the account's file (here again and again) while the log
                // thread Program.Main starts writes the lines queued before it
                IxveZa.IxveZa.InitIxveZa("10001", false);
                for (int i = 0; i < 2000; i++)
                {
                    IxveZa.IxveZa.Write(IxveZa.IxveZaEnum.Trace, "quote " + i);
                }
                IxveZa.IxveZa.Write(IxveZa.IxveZaEnum.Trace, "end");
                IxveZa.IxveZa.Write(IxveZa.IxveZaEnum.Trace, "after");
                Func<bool> written = () => { lock (Console.Out) return seen.ToString().Contains("->after"); };
                var watch = System.Diagnostics.Stopwatch.StartNew();
                IxveZa.IxveZa.InitLogThread();
                while (!written() && watch.ElapsedMilliseconds < 10000)
                {
                    for (int i = 0; i < 20; i++) IxveZa.IxveZa.InitIxveZa("10001", false);
                    // a pause, as logins come, so the reopens don't starve the log thread of the lock
                    System.Threading.Thread.Sleep(1);
                }
                Assert.True(written(), "the log thread stopped");
            }
            finally
            {
                IxveZa.IxveZa.CloseLogThread();
                IxveZa.IxveZa.UnInitializeLog();
                Console.SetOut(console);
                Environment.CurrentDirectory = previous;
            }
            string text = File.ReadAllText(Directory.GetFiles(Path.Combine(dir, "Log")).Single());
            ProgramCopy.RemoveAll();

            // each quote and "end" (the file holds each line as one encrypted line)
            Assert.InRange(text.Split('\n').Count(line => line.Trim().Length > 0), 2001, 2002);
        }

        [Fact]
        public void ADrawLineBoxStyleCopyHasFrameAndButtonOfItsOwn()
        {
            var style = new KnDrawLineBoxStyle();
            Color frame = style.FrameStyle.BackColor, button = style.buttonStyle.ButtonBackColor;
            KnDrawLineBoxStyle copy = style.Copy();
            copy.FrameStyle.BackColor = copy.buttonStyle.ButtonBackColor = Color.Blue;
            Assert.Equal(frame, style.FrameStyle.BackColor);
            Assert.Equal(button, style.buttonStyle.ButtonBackColor);
        }
    }
}
