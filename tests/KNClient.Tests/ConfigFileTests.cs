/*
 * Checks KnDealBinaryFile in two ways. One test saves and reloads a KnIndividualConfig and
 * compares each field it set. The other checks that a save into a missing folder ends within 10
 * seconds with DirectoryNotFoundException.
 */
using System.IO;
using System.Threading.Tasks;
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
            // A random temp file name keeps separate runs from sharing a file.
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

        [Fact]
        public void SavingIntoAMissingFolderFailsInsteadOfRetryingForever()
        {
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "IndividualConfig.dat");
            // Running the save on a task lets WaitAny give up after 10 seconds if the save loops.
            var save = Task.Run(() => KnDealBinaryFile.SaveBinaryFile(new KnIndividualConfig(), path));

            Assert.True(Task.WaitAny(new Task[] { save }, 10000) == 0, "the save still retries");
            // The task wraps the failure in an AggregateException, so the original exception is
            // its inner one.
            Assert.IsType<DirectoryNotFoundException>(save.Exception.InnerException);
        }
    }
}
