/*
 * Deserialises binary table data into arrays of record objects. Load reads a 16-bit header value
 * and a 16-bit record count, then calls Read<T> once per record, and Read<T> finds the type's
 * reader in the static delegate map. Each Read_ method pulls its fields in a fixed order from the
 * little-endian BinaryReader, using ReadString for length-prefixed UTF-16 text. Each ReadObj_
 * wrapper returns its result as object to match the GotoRead delegate. The field order in every
 * reader is the stored layout, so reordering a property or changing its width shifts every later
 * byte and corrupts the rest of the table.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

public class TableDataReader
{
    /// <summary>
    /// Reader signature stored in the map; it returns object so one dictionary can hold readers for
    /// every record type.
    /// </summary>
    public delegate object GotoRead(BinaryReader br);
    /// <summary>
    /// Built once at type initialisation; a record type missing here makes Read&lt;T&gt; return
    /// default values without consuming any bytes.
    /// </summary>
    static Dictionary<Type, GotoRead> _delegateReads = new Dictionary<Type, GotoRead>  {
    { typeof(MailBonus), ReadObj_MailBonus },
    { typeof(R_AD), ReadObj_R_AD },
    { typeof(R_Announcement), ReadObj_R_Announcement },
    { typeof(R_Bulletin), ReadObj_R_Bulletin },
    { typeof(R_CardGame), ReadObj_R_CardGame },
    { typeof(R_Doll), ReadObj_R_Doll },
    { typeof(R_Exam), ReadObj_R_Exam },
    { typeof(R_FAQ), ReadObj_R_FAQ },
    { typeof(R_Item), ReadObj_R_Item },
    { typeof(R_Level), ReadObj_R_Level },
    { typeof(R_MailMsg), ReadObj_R_MailMsg },
    { typeof(R_Marquee), ReadObj_R_Marquee },
    { typeof(R_Message), ReadObj_R_Message },
    { typeof(R_Push), ReadObj_R_Push },
    { typeof(R_Setting), ReadObj_R_Setting },
    { typeof(R_ShopItem), ReadObj_R_ShopItem },
    { typeof(R_Sound), ReadObj_R_Sound },
    { typeof(R_Stage), ReadObj_R_Stage },
    { typeof(R_String), ReadObj_R_String },
    { typeof(R_Term), ReadObj_R_Term },
    { typeof(R_Time), ReadObj_R_Time },
    { typeof(R_Title), ReadObj_R_Title },
    { typeof(R_VideoAD), ReadObj_R_VideoAD },
    { typeof(R_WordGame), ReadObj_R_WordGame },
    };
    /// <summary>
    /// Expects the bytes to start with two Int16 values followed by the records; trailing bytes are
    /// left unread, and a short buffer can make the reader throw EndOfStreamException.
    /// </summary>
    public static T[] Load<T>(byte[] bytes)
    {
        T[] tableList = null;
        using (Stream ms = new MemoryStream(bytes))
        {
            // The reader's own encoding only matters for its built-in char and string methods;
            // text here is decoded by ReadString.
            using (BinaryReader br = new BinaryReader(ms, Encoding.Unicode))
            {
                // First header value; Load reads it only to move on to the count.
                Int16 countType = br.ReadInt16();

                // A count of 0 gives an empty array; a negative count makes the array allocation
                // throw OverflowException.
                Int16 len = br.ReadInt16();
                tableList = new T[len];
                for (int n = 0; n < len; n++)
                {
                    tableList[n] = Read<T>(br);
                }
            }
        }
        return tableList;
    }

    public static string ReadString(BinaryReader br)
    {
        // The prefix is a character count, not a byte count: a prefix of 3 reads 6 bytes and
        // decodes 3 UTF-16 characters.
        Int32 len = br.ReadInt32();
        len = len * 2;
        // ReadBytes returns fewer bytes at the end of the stream instead of throwing, so the
        // decode uses bytes.Length; a negative prefix makes it throw.
        byte[] bytes = br.ReadBytes(len);
        return Encoding.Unicode.GetString(bytes, 0, bytes.Length);
    }

    public static T Read<T>(BinaryReader br)
    {
        GotoRead readfunc;
        // An unregistered T returns default(T) and reads nothing, so Load fills the array with
        // defaults, null for reference types, while the stream position stays put.
        if (_delegateReads.TryGetValue(typeof(T), out readfunc)) {
            return (T)readfunc(br);
        }
        return default(T);
    }

    /// <summary>
    /// MailBonus layout: a 1-byte reward type, a 2-byte ID and a 4-byte amount, 7 bytes per entry.
    /// </summary>
    public static MailBonus Read_MailBonus(BinaryReader br)
    {
        return new MailBonus()
        {
            RewardType = br.ReadByte(),
            ID = br.ReadUInt16(),
            Amount = br.ReadUInt32()
        };
    }

    /// <summary>
    /// Boxing wrapper for the delegate map; every ReadObj_ method below follows the same pattern.
    /// </summary>
    public static object ReadObj_MailBonus(BinaryReader br)
    {
        return Read_MailBonus(br);
    }

    public static R_AD Read_R_AD(BinaryReader br)
    {
        // Object initialisers run in written order, so the properties below give the stream order;
        // the Options fields are cast from a byte with no range check.
        return new R_AD()
        {
            ID = br.ReadByte(),
            Platform = (R_AD.Options)br.ReadByte(),
            Show = (R_AD.Options)br.ReadByte(),
            DaySign = br.ReadUInt16(),
            Click = (R_AD.Options)br.ReadByte(),
            SpriteName = ReadString(br),
            Url = ReadString(br)
        };
    }

    public static object ReadObj_R_AD(BinaryReader br)
    {
        return Read_R_AD(br);
    }

    public static R_Announcement Read_R_Announcement(BinaryReader br)
    {
        // Six single bytes, so each record takes 6 bytes.
        return new R_Announcement()
        {
            Id = br.ReadByte(),
            Kind = br.ReadByte(),
            Open_hour = br.ReadByte(),
            Open_min = br.ReadByte(),
            End_hour = br.ReadByte(),
            End_min = br.ReadByte()
        };
    }

    public static object ReadObj_R_Announcement(BinaryReader br)
    {
        return Read_R_Announcement(br);
    }

    public static R_Bulletin Read_R_Bulletin(BinaryReader br)
    {
        // Layout: a 2-byte ID, a 1-byte platform, two strings, a 1-byte link kind, then the URL
        // string.
        return new R_Bulletin()
        {
            ID = br.ReadUInt16(),
            Platform = br.ReadByte(),
            PicName = ReadString(br),
            Desc = ReadString(br),
            LinkKind = br.ReadByte(),
            URL = ReadString(br)
        };
    }

    public static object ReadObj_R_Bulletin(BinaryReader br)
    {
        return Read_R_Bulletin(br);
    }

    public static R_CardGame Read_R_CardGame(BinaryReader br)
    {
        // With StageName and StageRoll both empty, each record takes 36 bytes: 21 before the
        // scores, 8 for the four scores and 7 for the Special bytes.
        return new R_CardGame()
        {
            ID = br.ReadUInt16(),
            GameType = br.ReadByte(),
            StageName = ReadString(br),
            Cost = br.ReadUInt16(),
            StageRoll = ReadString(br),
            StageTime = br.ReadUInt16(),
            StartPanel = br.ReadByte(),
            EndPanel = br.ReadByte(),
            DaySignID = br.ReadUInt16(),
            DaySignMaximum = br.ReadUInt16(),
            ScoreD = br.ReadUInt16(),
            ScoreC = br.ReadUInt16(),
            ScoreB = br.ReadUInt16(),
            ScoreA = br.ReadUInt16(),
            Special_1 = br.ReadByte(),
            Special_2 = br.ReadByte(),
            Special_3 = br.ReadByte(),
            Special_4 = br.ReadByte(),
            Special_5 = br.ReadByte(),
            Special_6 = br.ReadByte(),
            Special_7 = br.ReadByte()
        };
    }

    public static object ReadObj_R_CardGame(BinaryReader br)
    {
        return Read_R_CardGame(br);
    }

    public static R_Doll Read_R_Doll(BinaryReader br)
    {
        // Three kind, method and value triples of 2-byte values sit between NewSign and the
        // Description string.
        return new R_Doll()
        {
            ID = br.ReadUInt16(),
            Name = ReadString(br),
            SpriteName = ReadString(br),
            EffectID = br.ReadUInt16(),
            Style = br.ReadByte(),
            Caption = ReadString(br),
            NewSign = br.ReadUInt16(),
            NumKind1 = br.ReadUInt16(),
            NumMethod1 = br.ReadUInt16(),
            NumValue1 = br.ReadUInt16(),
            NumKind2 = br.ReadUInt16(),
            NumMethod2 = br.ReadUInt16(),
            NumValue2 = br.ReadUInt16(),
            NumKind3 = br.ReadUInt16(),
            NumMethod3 = br.ReadUInt16(),
            NumValue3 = br.ReadUInt16(),
            Description = ReadString(br)
        };
    }

    public static object ReadObj_R_Doll(BinaryReader br)
    {
        return Read_R_Doll(br);
    }

    public static R_Exam Read_R_Exam(BinaryReader br)
    {
        // Single bytes and strings alternate: ID, question, word index, then the selectable words.
        return new R_Exam()
        {
            ID = br.ReadByte(),
            Quest = ReadString(br),
            WordIdx = br.ReadByte(),
            SelWord = ReadString(br)
        };
    }

    public static object ReadObj_R_Exam(BinaryReader br)
    {
        return Read_R_Exam(br);
    }

    public static R_FAQ Read_R_FAQ(BinaryReader br)
    {
        // ReadBoolean consumes one byte and treats any nonzero value as true.
        return new R_FAQ()
        {
            ID = br.ReadUInt16(),
            HasContentLabel = br.ReadBoolean(),
            Category = br.ReadByte(),
            CategoryName = ReadString(br),
            ContentLabel = ReadString(br),
            Content = ReadString(br)
        };
    }

    public static object ReadObj_R_FAQ(BinaryReader br)
    {
        return Read_R_FAQ(br);
    }

    public static R_Item Read_R_Item(BinaryReader br)
    {
        // Kind is cast from one byte; the two booleans take one byte each before the 2-byte sell
        // price.
        return new R_Item()
        {
            ID = br.ReadUInt16(),
            Name = ReadString(br),
            Kind = (R_Item.ItemKind)br.ReadByte(),
            SpriteName = ReadString(br),
            Description = ReadString(br),
            CanSend = br.ReadBoolean(),
            CanSell = br.ReadBoolean(),
            SellGetGold = br.ReadUInt16()
        };
    }

    public static object ReadObj_R_Item(BinaryReader br)
    {
        return Read_R_Item(br);
    }

    public static R_Level Read_R_Level(BinaryReader br)
    {
        // Each record takes 6 bytes: a 2-byte level and a 4-byte experience threshold.
        return new R_Level()
        {
            LV = br.ReadUInt16(),
            Finish_EXP = br.ReadUInt32()
        };
    }

    public static object ReadObj_R_Level(BinaryReader br)
    {
        return Read_R_Level(br);
    }

    public static R_MailMsg Read_R_MailMsg(BinaryReader br)
    {
        // Assumes the R_MailMsg constructor already allocates MailBonus with at least five slots;
        // each slot takes 7 bytes, so 37 bytes come before the four strings.
        R_MailMsg v = new R_MailMsg();
        v.ID = br.ReadUInt16();
        v.MailBonus[0] = Read_MailBonus(br);
        v.MailBonus[1] = Read_MailBonus(br);
        v.MailBonus[2] = Read_MailBonus(br);
        v.MailBonus[3] = Read_MailBonus(br);
        v.MailBonus[4] = Read_MailBonus(br);
        v.Title = ReadString(br);
        v.Content = ReadString(br);
        v.SpriteName = ReadString(br);
        v.SpriteName2 = ReadString(br);
        v.MessageID = br.ReadByte();
        return v;
    }

    public static object ReadObj_R_MailMsg(BinaryReader br)
    {
        return Read_R_MailMsg(br);
    }

    public static R_Marquee Read_R_Marquee(BinaryReader br)
    {
        return new R_Marquee()
        {
            ID = br.ReadUInt16(),
            Content = ReadString(br)
        };
    }

    public static object ReadObj_R_Marquee(BinaryReader br)
    {
        return Read_R_Marquee(br);
    }

    public static R_Message Read_R_Message(BinaryReader br)
    {
        return new R_Message()
        {
            ID = br.ReadUInt16(),
            UIKind = br.ReadByte(),
            Title = ReadString(br),
            Msg1 = ReadString(br),
            Msg2 = ReadString(br),
            SoundID = br.ReadByte()
        };
    }

    public static object ReadObj_R_Message(BinaryReader br)
    {
        return Read_R_Message(br);
    }

    public static R_Push Read_R_Push(BinaryReader br)
    {
        // A 2-byte ID, then two single bytes and the message string.
        return new R_Push()
        {
            ID = br.ReadUInt16(),
            TimeID = br.ReadByte(),
            aheadMinute = br.ReadByte(),
            Message = ReadString(br)
        };
    }

    public static object ReadObj_R_Push(BinaryReader br)
    {
        return Read_R_Push(br);
    }

    public static R_Setting Read_R_Setting(BinaryReader br)
    {
        // Each record takes 3 bytes, a 1-byte ID and a 2-byte value, so a 10-record table is 4
        // header bytes plus 30.
        return new R_Setting()
        {
            ID = br.ReadByte(),
            Val = br.ReadUInt16()
        };
    }

    public static object ReadObj_R_Setting(BinaryReader br)
    {
        return Read_R_Setting(br);
    }

    public static R_ShopItem Read_R_ShopItem(BinaryReader br)
    {
        // NTD is stored as a string, not a number, and Num is a 4-byte unsigned value.
        return new R_ShopItem()
        {
            ID = br.ReadByte(),
            ItemID = ReadString(br),
            ItemName = ReadString(br),
            NTD = ReadString(br),
            Num = br.ReadUInt32(),
            TipType = br.ReadByte(),
            ItemPicName = ReadString(br),
            DBMark = br.ReadByte(),
            ShowIndex = br.ReadByte()
        };
    }

    public static object ReadObj_R_ShopItem(BinaryReader br)
    {
        return Read_R_ShopItem(br);
    }

    public static R_Sound Read_R_Sound(BinaryReader br)
    {
        // With an empty file name, a record takes 1 + 4 = 5 bytes.
        return new R_Sound()
        {
            ID = br.ReadByte(),
            FileName = ReadString(br)
        };
    }

    public static object ReadObj_R_Sound(BinaryReader br)
    {
        return Read_R_Sound(br);
    }

    public static R_Stage Read_R_Stage(BinaryReader br)
    {
        // Reward 1 is stored as kind, ID, count, chance, but rewards 2 and 3 as kind, count, ID,
        // chance; the initializer order is the byte order, so keep it as written.
        return new R_Stage()
        {
            ID = br.ReadUInt16(),
            PlayTimeMark = br.ReadUInt16(),
            PlayTime = br.ReadByte(),
            GameKind = br.ReadByte(),
            TaskKind = br.ReadByte(),
            LifeTime = br.ReadByte(),
            Time_Sec = br.ReadUInt16(),
            TotalQuestion = br.ReadUInt16(),
            StarGet_1 = br.ReadByte(),
            StarGet_2 = br.ReadByte(),
            StarGet_3 = br.ReadByte(),
            StarGet_4 = br.ReadByte(),
            StarGet_5 = br.ReadByte(),
            Q1_E1 = br.ReadByte(),
            Q1_E2 = br.ReadByte(),
            Q1_E3 = br.ReadByte(),
            Q1_E4 = br.ReadByte(),
            Reward_Kind_1 = br.ReadByte(),
            Reward_ID_1 = br.ReadUInt16(),
            Reward_Count_1 = br.ReadUInt16(),
            Reward_Chance_1 = br.ReadByte(),
            Reward_Kind_2 = br.ReadByte(),
            Reward_Count_2 = br.ReadUInt16(),
            Reward_ID_2 = br.ReadUInt16(),
            Reward_Chance_2 = br.ReadByte(),
            Reward_Kind_3 = br.ReadByte(),
            Reward_Count_3 = br.ReadUInt16(),
            Reward_ID_3 = br.ReadUInt16(),
            Reward_Chance_3 = br.ReadByte()
        };
    }

    public static object ReadObj_R_Stage(BinaryReader br)
    {
        return Read_R_Stage(br);
    }

    /// <summary>
    /// The ID is 2 bytes here, while R_Term below uses a 1-byte ID with the same string field.
    /// </summary>
    public static R_String Read_R_String(BinaryReader br)
    {
        return new R_String()
        {
            ID = br.ReadUInt16(),
            Text = ReadString(br)
        };
    }

    public static object ReadObj_R_String(BinaryReader br)
    {
        return Read_R_String(br);
    }

    public static R_Term Read_R_Term(BinaryReader br)
    {
        return new R_Term()
        {
            ID = br.ReadByte(),
            Text = ReadString(br)
        };
    }

    public static object ReadObj_R_Term(BinaryReader br)
    {
        return Read_R_Term(br);
    }

    public static R_Time Read_R_Time(BinaryReader br)
    {
        // Start and end each take a 2-byte year and four single bytes, 6 bytes apiece; with the
        // 2-byte ID and one Week byte, a record is 15 bytes in total.
        return new R_Time()
        {
            ID = br.ReadUInt16(),
            sYear = br.ReadUInt16(),
            sMonth = br.ReadByte(),
            sDay = br.ReadByte(),
            sHour = br.ReadByte(),
            sMinute = br.ReadByte(),
            eYear = br.ReadUInt16(),
            eMonth = br.ReadByte(),
            eDay = br.ReadByte(),
            eHour = br.ReadByte(),
            eMinute = br.ReadByte(),
            Week = br.ReadByte()
        };
    }

    public static object ReadObj_R_Time(BinaryReader br)
    {
        return Read_R_Time(br);
    }

    public static R_Title Read_R_Title(BinaryReader br)
    {
        // Meili is a 4-byte unsigned value between the ID and the Image string.
        return new R_Title()
        {
            ID = br.ReadUInt16(),
            Meili = br.ReadUInt32(),
            Image = ReadString(br),
            Star = br.ReadByte()
        };
    }

    public static object ReadObj_R_Title(BinaryReader br)
    {
        return Read_R_Title(br);
    }

    public static R_VideoAD Read_R_VideoAD(BinaryReader br)
    {
        // Id is a single byte here; ID widths differ between record types, so each reader has to
        // match its own table.
        return new R_VideoAD()
        {
            Id = br.ReadByte(),
            Platform = br.ReadByte(),
            youtube = ReadString(br),
            LinkKind = br.ReadByte(),
            weburl = ReadString(br)
        };
    }

    public static object ReadObj_R_VideoAD(BinaryReader br)
    {
        return Read_R_VideoAD(br);
    }

    public static R_WordGame Read_R_WordGame(BinaryReader br)
    {
        // A 1-byte ID followed by 21 strings, the topic and twenty answers, each with its own
        // 4-byte length prefix; with all strings empty, a record is 85 bytes.
        return new R_WordGame()
        {
            ID = br.ReadByte(),
            Topic = ReadString(br),
            Answer1 = ReadString(br),
            Answer2 = ReadString(br),
            Answer3 = ReadString(br),
            Answer4 = ReadString(br),
            Answer5 = ReadString(br),
            Answer6 = ReadString(br),
            Answer7 = ReadString(br),
            Answer8 = ReadString(br),
            Answer9 = ReadString(br),
            Answer10 = ReadString(br),
            Answer11 = ReadString(br),
            Answer12 = ReadString(br),
            Answer13 = ReadString(br),
            Answer14 = ReadString(br),
            Answer15 = ReadString(br),
            Answer16 = ReadString(br),
            Answer17 = ReadString(br),
            Answer18 = ReadString(br),
            Answer19 = ReadString(br),
            Answer20 = ReadString(br)
        };
    }

    public static object ReadObj_R_WordGame(BinaryReader br)
    {
        return Read_R_WordGame(br);
    }
}
