using System.IO;
using DorriVik;
using DorriVik.BravaTor;
using Xunit;

namespace KNClient.Tests
{
    public class ConfigFileTests
    {
        [Fact]
        public void IndividualConfigSurvivesItsSaveAndLoad()
        {
            string path = Path.Combine(Path.GetTempPath(), "IndividualConfig-" + Path.GetRandomFileName() + ".dat");
            var config = new KnIndividualConfig { SkinFlag = 1, LockScreenTime = 15, EnableTradingSound = false, ImportPath = "/tmp/x" };

            KnDealBinaryFile.SaveBinaryFile(config, path);
            var loaded = KnDealBinaryFile.LoadBinaryFile<KnIndividualConfig>(path);
            File.Delete(path);

            Assert.NotNull(loaded);
            Assert.Equal(1, loaded.SkinFlag);
            Assert.Equal(15, loaded.LockScreenTime);
            Assert.False(loaded.EnableTradingSound);
            Assert.Equal("/tmp/x", loaded.ImportPath);
        }
    }
}
