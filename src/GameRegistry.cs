/*
 * Holds three static registries and no logic: UI lists the interface types, UI_SortOrder groups
 * some of them into layers with a back-press flag, and TableSet pairs each row type with the table
 * name its TableField is given. The arrays are public, writable static fields, so every reader
 * shares the same instances and order, and a change made at runtime is seen everywhere. A type may
 * appear in UI without being placed in any UI_SortOrder layer, as MainUI and LoginUI are.
 */
using System;

/// <summary>
/// 應用程式註冊表：(UI來源，表單)
/// </summary>
public static class GameRegistry {

    /// <summary>
    /// 使用者介面風格，注意每次開啟介面的時候，要先AdjustUI_Depth
    /// </summary>
    public static Type[] UI = new Type[] {
        typeof(CommonUI), //......Mainframe
        typeof(FileIPUI), //......Launch
        typeof(FtpLoadingUI), //..Launch
        typeof(LoadingUI), //.....Launch
        typeof(LoginUI), //......Launch
        typeof(MessageUI), //.....Launch
        typeof(PhoneLoginUI), //..Launch
        typeof(MainUI), //........Play
        typeof(SetPreferenceUI), //...SubPlay
        typeof(NewMessageUI), //.Play
        typeof(ADUI), //.....SubPlay
        typeof(CameraUI), //....Play
        typeof(TranscriptsUI),//..Play                      //狀態表
        typeof(ExaminationUI), //..Play
        typeof(GManagerUI), //....Play
        typeof(AnnouncemenUI), //..Play                      //狀態表
        typeof(CutWordUI), //..Play
        typeof(PlayGroundUI), //..Play
        typeof(AbRequestUI), //..Play
        typeof(RegisteredUI), //..Launch
        typeof(LevelMainUI),//.Play
        typeof(AboutLevelUI),//.SubPlay
        typeof(ClearanceUI),//.SubPlay
        typeof(LoseUI),     //.SubPlay
        typeof(ParticeUI),  //.Level操作顯示UI
        typeof(TestNoteUI), //.Level關卡細節筆記
        typeof(OverviewUI), //.SubPlay關卡總覽
        typeof(DescriptionUI), //.DescriptionUI
        typeof(PicturePickUI), //.Cut字圖Pick介面
    };
    /// <summary>
    /// Six layers kept in array order: the comments on each place the main-screen base at index 1,
    /// its sub-windows at 2 and the top overlay of CommonUI and MessageUI at 4, with LoadingUI
    /// alone in the last. Indexes 0 and 3 have a null UI array and IsOnBackPressed true, so code
    /// that walks UI here must allow for null. Code that picks a layer by index depends on this
    /// order, so inserting a layer shifts every later one.
    /// </summary>
    public static SortOrder[] UI_SortOrder = new SortOrder[] {
      new SortOrder() { UI = null,
                        IsOnBackPressed = true}, //*原本預刻UI*
      new SortOrder() { UI = new Type[] { typeof(NewMessageUI),
                                          typeof(TranscriptsUI),  //狀態表
                                          typeof(TestNoteUI),
                                          typeof(AbRequestUI),
                                          typeof(DescriptionUI)},
                        IsOnBackPressed = false},//*主介面最底層*
      new SortOrder() { UI = new Type[] { typeof(SetPreferenceUI),
                                          typeof(ADUI),
                                          typeof(AboutLevelUI),
                                          typeof(ClearanceUI),
                                          typeof(LoseUI),
                                          typeof(OverviewUI)},
                        IsOnBackPressed = true},//*主介面Sub*
      new SortOrder() { UI = null,
                        IsOnBackPressed = true}, //*原本預刻UI*
      new SortOrder() { UI = new Type[] { typeof(CommonUI),
                                          typeof(MessageUI) },
                        IsOnBackPressed = false},//*透視最高層*
      new SortOrder() { UI = new Type[]{typeof(LoadingUI)},
                                          IsOnBackPressed=false}
    };

    /// <summary>
    /// 遊戲表格
    /// </summary>
    public static ITableLoadStrategy[] TableSet = new ITableLoadStrategy[] {
        new TableField<R_MailMsg>("mailmsg"),
        new TableField<R_Marquee>("GKBulletin"),
        new TableField<R_Message>("Message"),
        new TableField<R_Title>("name"),
        new TableField<R_String>("strings"),
        new TableField<R_AD>("AD"),
        new TableField<R_Sound>("sound"),
        new TableField<R_Bulletin>("bulletin"),
        new TableField<R_Announcement>("schedule"),
        new TableField<R_VideoAD>("videoad"),
        new TableField<R_Doll>("doll"),
        new TableField<R_Item>("Item"),
        new TableField<R_ShopItem>("store"),
        new TableField<R_FAQ>("FAQ"),
        new TableField<R_Exam>("testQA"),
        new TableField<R_Setting>("setting"),
        new TableField<R_WordGame>("WordGame"),
        new TableField<R_CardGame>("CardGame"),
        new TableField<R_Push>("Push"),
        new TableField<R_Time>("Time"),
        new TableField<R_Stage>("Stage"),
        new TableField<R_Term>("Terms"),
        new TableField<R_Level>("level")
    };

    /// <summary>
    /// UI介面層次資料
    /// </summary>
    public class SortOrder {
        /// <summary>
        /// 該層所屬UI
        /// </summary>
        public Type[] UI;
        /// <summary>
        /// 是否要提升層級到最高並覆蓋核心層
        /// </summary>
        public bool IsOnBackPressed = false;
    }
}
