/*
 * Each test gets a game already on the opening screen, set up by Start in the constructor, with
 * its own temporary save root. The tests drive the screen manager's file requests, either by
 * setting iRequest or by calling iBeginShowselector, then run frames until iRequest is back at
 * iNone. ReadFile deserializes the file at SaveFile separately, so the tests can compare what is
 * on disk with what mgr.gData holds in memory. Play's constructor turns trial mode on, so only the
 * test that clears it can save or delete.
 */
using System.IO;
using System.Xml.Serialization;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace selnero.Tests
{
    public class SaveDataTests : Play
    {
        public SaveDataTests()
        {
            Start();
        }

        GameSaveData ReadFile()
        {
            using (Stream s = File.OpenRead(SaveFile))
            {
                return (GameSaveData)new XmlSerializer(typeof(GameSaveData)).Deserialize(s);
            }
        }

        [Fact]
        public void OpeningLoadCreatesTheDefaultFileAndALaterLoadReadsItBack()
        {
            Press(Keys.Enter);
            Until(() => mgr.iRequest == eRequest.iNone);
            Assert.IsType<MainMenuScreen>(Top());
            Assert.Equal(0, ReadFile().iScoreHigh);

            GameSaveData changed = new GameSaveData { iScoreHigh = 42, iLanguage = (int)iLang.JAP };
            using (Stream s = File.Create(SaveFile))
            {
                new XmlSerializer(typeof(GameSaveData)).Serialize(s, changed);
            }
            // Setting English first means the Japanese seen after the load can only have come from
            // the file.
            CsLanguage.iLanguage = (int)iLang.ENG;
            mgr.iRequest = eRequest.iLoad;
            Until(() => mgr.iRequest == eRequest.iNone);

            Assert.Equal(42, mgr.gData.iScoreHigh);
            Assert.Equal((int)iLang.JAP, CsLanguage.iLanguage);

            // A file that cannot be read is left as it is.
            File.WriteAllText(SaveFile, "unreadable");
            mgr.iRequest = eRequest.iLoad;
            Until(() => mgr.iRequest == eRequest.iNone);
            // An unreadable file leaves the in-memory data at defaults, so the high score of 42
            // from the earlier load is gone.
            Assert.Equal(0, mgr.gData.iScoreHigh);
            Assert.Equal("unreadable", File.ReadAllText(SaveFile));
        }

        [Fact]
        public void TrialRefusesSaveAndDelete()
        {
            // In trial mode both calls return false and post no request.
            Assert.False(mgr.iBeginShowselector("保存"));
            Assert.False(mgr.iBeginShowselector("削除"));
            Assert.Equal(eRequest.iNone, mgr.iRequest);
        }

        [Fact]
        public void PaidSaveWritesTheDataAndDeleteResetsIt()
        {
            // Dispose turns trial mode back on, so this does not carry over into later tests.
            Guide.IsTrialMode = false;
            mgr.gData.iScoreHigh = 5;
            mgr.gData.PlayCount = 3;

            Assert.True(mgr.iBeginShowselector("保存"));
            Until(() => mgr.iRequest == eRequest.iNone);
            Assert.Equal(5, ReadFile().iScoreHigh);
            Assert.Equal(3, ReadFile().PlayCount);

            Assert.True(mgr.iBeginShowselector("削除"));
            Until(() => mgr.iRequest == eRequest.iNone);
            Assert.Equal(0, mgr.gData.iScoreHigh);
            // The delete also writes the reset data, since the file's PlayCount drops from 3 to 0.
            Assert.Equal(0, ReadFile().PlayCount);
        }

        [Fact]
        public void LoadWithoutADeviceAsksAndIsRetried()
        {
            mgr.m_StorageDv = null;
            mgr.CallbackLoadGameData(null);
            Assert.Equal(eRequest.iLoadCancel, mgr.iRequest);

            // Each direct call advances the request by one step: iLoadCancel, then iLoadCancelMsg,
            // then iLoad, then iLoadComplete. On that last step the retried load has created the
            // file.
            mgr.iFileLoops();
            Assert.Equal(eRequest.iLoadCancelMsg, mgr.iRequest);
            mgr.iFileLoops();
            Assert.Equal(eRequest.iLoad, mgr.iRequest);
            mgr.iFileLoops();
            Assert.Equal(eRequest.iLoadComplete, mgr.iRequest);
            Assert.True(File.Exists(SaveFile));
        }
    }
}
