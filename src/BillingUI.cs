/*
 * Holds references to a shop screen's GameObjects, filled by position from the array handed to
 * Attach. The class only stores them: every field is protected and assigned nowhere else here. The
 * field groups follow the layout comments: background, back button, top totals, buy button,
 * product dropdown and its item template, quantity buttons, price and discount labels, coupon
 * input, receive button, note toggles, totals, marquee and a pool object.
 */
using UnityEngine;

/// <summary>
/// 商店(UI)
/// </summary>
public class BillingUI : IUIPrefab
{
    //--------Background
    protected GameObject Underlay;
    //--------BackBtn/Particle1/Particle2
    protected GameObject Particle1;
    protected GameObject Particle2;
    protected GameObject BackBtn;
    //--------TopTitle
    protected GameObject TotalObj;
    protected GameObject TotalLab1;
    protected GameObject TotalLab2;
    protected GameObject TotalLab3;
    //--------Buy
    protected GameObject Button_blackA2;
    protected GameObject BuyButton;
    protected GameObject Text;
    //--------Product
    protected GameObject product;//商品選擇
    protected GameObject productObj;
    //--------DropDown
    protected GameObject title;
    protected GameObject ProductNameLab;
    //--------CountDropDown
    protected GameObject CountDropDown;
    protected GameObject Arrow;
    protected GameObject DropDownLab;
    //--------Template
    protected GameObject Template;
    protected GameObject Viewport;
    protected GameObject Content;
    protected GameObject Item;
    protected GameObject Item_Background;
    protected GameObject Item_Label;
    protected GameObject Scrollbar;
    protected GameObject Sliding_Area;
    protected GameObject Handle;
    //--------G_01
    protected GameObject G01;
    //ReduceBtn
    protected GameObject ReduceBtn;
    protected GameObject BtnReduce;
    protected GameObject B01;
    //--------AddBtn
    protected GameObject AddBtn;
    protected GameObject BtnAdd;
    //--------下方購買欄
    protected GameObject DiscountNum;
    protected GameObject ICON;
    protected GameObject DiscountLab;
    protected GameObject PriceLab;
    protected GameObject ProductNoLab;
    protected GameObject SpecLab;
    protected GameObject countTItle;
    protected GameObject discountTitle;
    protected GameObject Billobj;
    //--------使用優惠券
    protected GameObject UseCuponInput;
    protected GameObject CuponTitle;
    protected GameObject Input;
    protected GameObject CuponEnter;
    protected GameObject CuponHolder;
    //--------Receive
    protected GameObject Button_blue;
    protected GameObject ReceiveBtn;
    //--------G_02
    protected GameObject G02;
    //--------整理好保管單
    protected GameObject NoteText;
    protected GameObject ToggleGroup;
    protected GameObject Button_A;
    protected GameObject BtnA;
    protected GameObject white;
    protected GameObject Button_B;
    protected GameObject BtnB;
    protected GameObject Button_C;
    protected GameObject BtnC;
    protected GameObject SimpleNote;
    //--------總計
    protected GameObject SumObj;
    protected GameObject MoneyTitle;
    protected GameObject MoneyLab;
    protected GameObject CuponLab;
    //--------底
    protected GameObject B02;
    protected GameObject B03;
    protected GameObject B04;
    protected GameObject TotalTitle;
    protected GameObject TotalLab;
    protected GameObject GiftLab;
    protected GameObject GiftTitle;
    //公告欄
    protected GameObject Marquee;
    protected GameObject VerticalScroll;
    //--------表格
    protected GameObject EasyObjectPool;
    
    /// <summary>
    /// This is an explicit interface implementation, so Attach can only be called through an
    /// IUIPrefab reference. Every slot is a fixed position, and the highest index read is 89. The
    /// array therefore needs at least 90 entries or an IndexOutOfRangeException is thrown.
    /// Reordering the array binds the wrong objects with no error. Indexes rise strictly in
    /// declaration order, so a new field needs its slot placed in the matching position.
    /// </summary>
    void IUIPrefab.Attach(GameObject[] go)
    {
        // Index 0 is never read; assignment starts at slot 1.
        Underlay                 = go[1];
        Particle1                = go[2];
        Particle2                = go[3];
        BackBtn                  = go[4];
        TotalObj                 = go[5];
        TotalLab1                = go[6];
        TotalLab2                = go[7];
        TotalLab3                = go[8];
        Button_blackA2           = go[9];
        BuyButton                = go[10];
        Text                     = go[11];
        product                  = go[12];
        productObj               = go[13];
        title                    = go[14];
        ProductNameLab           = go[15];
        CountDropDown            = go[16];
        Arrow                    = go[17];
        DropDownLab              = go[18];
        Template                 = go[19];
        Viewport                 = go[20];
        Content                  = go[21];
        Item                     = go[22];
        Item_Background          = go[23];
        Item_Label               = go[24];
        Scrollbar                = go[25];
        Sliding_Area             = go[26];
        Handle                   = go[27];
        G01                      = go[28];
        ReduceBtn                = go[29];
        BtnReduce                = go[30];
        B01                      = go[31];
        AddBtn                   = go[32];
        BtnAdd                   = go[33];

        // Slots 34 to 36 are skipped, so DiscountNum takes slot 37 rather than following BtnAdd at
        // 33.
        DiscountNum              = go[37];
        ICON                     = go[38];
        DiscountLab              = go[39];
        PriceLab                 = go[40];
        ProductNoLab             = go[41];
        SpecLab                  = go[42];
        countTItle               = go[43];
        discountTitle            = go[44];

        // Slot 45 is skipped, so Billobj takes 46.
        Billobj                  = go[46];
        UseCuponInput            = go[47];
        CuponTitle               = go[48];
        Input                    = go[49];
        CuponEnter               = go[50];
        CuponHolder              = go[51];
        Button_blue              = go[52];
        ReceiveBtn               = go[53];
        // Slot 54 is skipped, so G02 takes 55.
        G02                      = go[55];
        // Slot 56 is skipped.
        NoteText                 = go[57];
        ToggleGroup              = go[58];
        Button_A                 = go[59];
        BtnA                     = go[60];
        white                    = go[61];
        // Slot 62 is skipped, so Button_B takes 63.
        Button_B                 = go[63];
        BtnB                     = go[64];
        // Slots 65 and 66 are skipped.
        Button_C                 = go[67];
        BtnC                     = go[68];
        // Slots 69 and 70 are skipped.
        SimpleNote               = go[71];
        SumObj                   = go[72];
        MoneyTitle               = go[73];
        MoneyLab                 = go[74];
        // Slot 75 is skipped before CuponLab, and slot 77 after it.
        CuponLab                 = go[76];
        B02                      = go[78];
        B03                      = go[79];
        B04                      = go[80];
        // Slot 81 is skipped.
        TotalTitle               = go[82];
        TotalLab                 = go[83];
        GiftLab                  = go[84];
        GiftTitle                = go[85];
        Marquee                  = go[86];
        VerticalScroll           = go[87];
        // Slot 88 is skipped. Slot 89 is the last and highest one read, which sets the minimum
        // array length of 90.
        EasyObjectPool           = go[89];
    }
}
