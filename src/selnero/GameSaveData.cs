/*
 * Keeps the player's score record and play count, the music, sound-effect and vibration levels,
 * and the language choice, and turns a level value into a word for display. Setting iScoreNow also
 * raises iScoreHigh whenever the new score is higher, so the high score follows the best score set
 * through that property. The constructor resets every value to a default and then picks the
 * language from the current UI culture.
 */
namespace selnero
{
    public class GameSaveData
    {
        /*******************************************/
        /*
         *        戦績
         */
        public int iScoreHigh = 0;
        private int _iScoreNow = 0;
        public int iScoreNow
        {
            get { return _iScoreNow; }
            // Only a strictly higher score moves the high score: with iScoreHigh 500, setting 650
            // makes both 650, and then setting 300 leaves the high at 650.
            set
            { 
                _iScoreNow = value;
                if (_iScoreNow > iScoreHigh)
                { iScoreHigh = _iScoreNow; }
            }
        }

        public int PlayCount { get; set; }
        /*******************************************/
        
        /*
         *        コンストラクター
         */
        public GameSaveData()
        {
            /*
             *      各種変数初期化 
             */
            iScoreNow = 0;
            // The reset of iScoreNow above runs through its setter, and 0 is not above the
            // starting high of 0, so the high score is still set to zero here.
            iScoreHigh = 0;

            //音関係
            this.Vibration = 0.5f;
            this.VolumeMusic = 0.5f;
            this.VolumeSE = 0.5f;

            PlayCount = 0;

            // Only the exact culture name "ja-JP" selects Japanese; any other name, including
            // plain "ja", falls to English.
            SetLanguage();
        }

        //リセット時
        private void SetLanguage()
        {
            //リセット時は自分が詠んでる言語を設定
            string sLang = System.Globalization.CultureInfo.CurrentUICulture.Name;

            if (sLang == "ja-JP")
            { this.iLanguage = (int)iLang.JAP; }
            else
            { this.iLanguage = (int)iLang.ENG; }
        }


        /// <summary>
        /// 言語
        /// </summary>
        public int iLanguage { get; set; }


        //音楽、SEのボリューム
        public float VolumeMusic { get; set; }
        public float VolumeSE { get; set; }

        //バイブレーション
        public float Vibration { get; set; }

        /// <summary>
        /// 音楽のボリューム文字
        /// </summary>
        /// <param name="v">値 0f～1f</param>
        public string iGetVolumeMusic(float v)
        {
            string _ret = "なし";

            // Bands: zero or below gives "なし", up to 0.4 gives "小さい", up to 0.6 gives "普通",
            // anything higher gives "大きい"; the default 0.5 therefore shows "普通".
            if (v <= 0)
            {
                _ret = "なし";
            }
            else if (v <= 0.4f)
            {
                _ret = "小さい";
            }
            else if (v <= 0.6f)
            {
                _ret = "普通";
            }
            else
            {
                _ret = "大きい";
            }

            return _ret;
        }
        
        /// <summary>
        /// SEのボリューム文字
        /// </summary>
        /// <param name="v">値 0f～1f</param>
        public string iGetVolumeSE(float v)
        {
            string _ret = "なし";

            // Same bands and words as the music level, applied to the sound-effect level.
            if (v <= 0)
            {
                _ret = "なし";
            }
            else if (v <= 0.4f)
            {
                _ret = "小さい";
            }
            else if (v <= 0.6f)
            {
                _ret = "普通";
            }
            else
            {
                _ret = "大きい";
            }

            return _ret;
        }
        /// <summary>
        /// バイブレーションの強さ文字
        /// </summary>
        /// <param name="v">値 0f～1f</param>
        public string iGetVibration(float v)
        {
            string _ret = "なし";

            // Same bands as the volume words, with "弱い" and "強い" in place of the small and large
            // words.
            if (v <= 0)
            {
                _ret = "なし";
            }
            else if (v <= 0.4f)
            {
                _ret = "弱い";
            }
            else if (v <= 0.6f)
            {
                _ret = "普通";
            }
            else
            {
                _ret = "強い";
            }

            return _ret;
        }
    }
}
