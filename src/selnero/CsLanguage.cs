/*
 * Translates Japanese interface text into English through a static lookup table. SetDictionary
 * fills dcLanguage from "Japanese_English" pairs, split at the underscore, and getLanguage looks
 * keys up in it. Lookups return their key unchanged until SetDictionary has run, because the table
 * starts empty. Which language is chosen depends only on the shared iLanguage field.
 */
using System;
using System.Collections.Generic;

namespace selnero
{
    public static class CsLanguage
    {
        /// <summary>
        /// リソースディクショナリをセットします
        /// </summary>
        public static void SetDictionary()
        {
            string[] words =
{
"確率_Probability",
"大当_Money",
"押して下さい_PUSH",
"メニュー_Menu",
"開始_Play",
"オプション_Option",
"ランキング_Ranking",
"終了_Quit",
"遊び方_How To Play",
"保存_Save",
"読込_Load",
"音楽_Music Volume",
"効果音_SE Volume",
"言語_Language",
"振動_Vibration",
"弱い_Low",
"強い_High",
"なし_None",
"中断_Pause",
"終了確認_Quit Game",
"ゲームに戻る_Back to Game",
"メニューに戻る_Back to Menu",
"メニューに戻りますか?_Do you want to go back to menu?",
"戻る_Back",
"保存をして戻る_Save and Back to Menu",
"はい_OK",
"いいえ_Cancel",
"はじめから_New Game",
"クリアステージ_Cleared",
"練習ステージ_Cleared Stage",
"お待ち下さい_Please Wait",
"保存中..._Saving...",
"無音_Silent",
"小さい_Low",
"普通_Normal",
"大きい_High",
"スタート_Start",
"購入_Buy Game",
"保存せずスタート_Start without save",
"データ初期化_Data Reset",
"ゲームをやめますか?_Are you sure?",
"ゲームを終了しますか?_Are you sure?",
"難易度_Mode",
"簡単_Easy",
"難しい_Hard",
"セーブ中..._Saving...",
"次のステージ_Next Stage",
"次へ_Next",
"選択_Select",
"終わりにする_Quit",
"ゲームをやめる_Quit Game",
"ゲームを終了_Quit Game",
"取り消し_Cancel",
"操作_Buttons",
"データを初期化しますか?_Erase data?",
"優勝しましょう!!_Let's win the championship!",
"準備中です_Please wait",
"メニューに戻ります_Back to Menu",
"メニューへ戻る_Back to Menu",
"次のページ_Next",
"決定_OK",
"はじめる_Start",
"おまちください_Please wait",
"待機中_Waitting",
"トライアルモード_TRIAL MODE",
"ゲームモード選択_Select Game Mode",
"プレイ人数_NUMBER",
"対戦_BATTLE",
"ギャンブル_GAMBLE",
"1人_1P",
"2人_2P",
"3人_3P",
"4人_4P",
"モード_MODE",
"【遊び方】_【HOW TO PLAY】",
"ゲームオーバー_GAME IS OVER",
"ゲーム結果_GAME RESULT",
"_",
"_     ",
"おはなし_STORY",
"あなたは、体操の選手。_You're a gymnast.",
"あるところにロボットがありました。_Why is that giant robot standing there?",
"どうしよう・・・_Can you figure out the next step?",
"よし、まず、走ってみよう。_First, start out with a good run.",
"よし、自分で考えよう。_Think it over carefully!",
"使うのはAボタンだけ。_It is a simple game using only the A button.",
"着地まで頑張ってね！_Concentrate on the game until a robot makes a landing.",
};

            //辞書作成
            foreach (string str in words)
            {
                // Each entry needs at least one underscore, otherwise temp[1] throws
                // IndexOutOfRangeException; only the first two pieces of the split are used.
                string[] temp = str.Split('_');
                // For a duplicate Japanese key the first translation wins, so calling
                // SetDictionary again leaves the table unchanged instead of throwing.
                if (!dcLanguage.ContainsKey(temp[0])) dcLanguage.Add(temp[0], temp[1]);
            }

        }




        /// <summary>
        /// 言語ファイル定数
        /// </summary>
        public static Dictionary<string, string> dcLanguage = new Dictionary<string, string>();


        /// <summary>
        /// 言語ファイル取得
        /// </summary>
        /// <param name="strKey"></param>
        public static string getLanguage(string strKey)
        {
            string strReturn = strKey;

            // With iLanguage equal to iLang.JAP the key itself is returned; otherwise
            // getLanguage("開始") yields "Play" once the table is filled.
            if (iLanguage != (int)iLang.JAP)
            {
                // Keys with no entry fall through, so text without a translation is shown as it
                // was passed in.
                if (dcLanguage.ContainsKey(strKey))
                {
                    strReturn = dcLanguage[strKey];
                }
            }
            return strReturn;
        }

        /// <summary>
        /// iLoadTest holds one of these values.
        /// </summary>
        public enum iLoadStatus
        {
            //なにもしていない
            None,

            //言語ファイル取得開始
            iTry,

            //ファイル取得中
            iOpen,

            //ロード終了
            iLoaded,

            //キャンセル
            iCancel,

            iCancelNxt,

            iCancelWait,

            iCancelMsg,

            iLast,

            iLast2,

            iLoadOkLast,

            iLoadOkLast2,

            iLoadNgLast,

            iLoadNgLast2,

        }

        /// <summary>
        /// 言語ファイルの読み込み開始をテストする用変数
        /// </summary>
        internal static iLoadStatus iLoadTest { get; set; }


        /// <summary>
        /// Read by getLanguage on every call, so changing it switches the language of all later
        /// lookups at once.
        /// </summary>
        public static int iLanguage = 0;

    }
}
