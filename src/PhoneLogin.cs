/*
 * Binds a phone number to the player account in two server round trips: first a code is requested,
 * then it is verified. PhoneLoginUI copies the form inputs into the public fields and calls
 * SendCommand, which validates them, marks the command pending with a ten-second deadline and
 * sends it. Response_GetTie and Response_Verify read the public Result field, clear the pending
 * command, and either switch the page or show a message. On a verified success the player data is
 * marked tied, and CloseUI runs the redirect action that was given to OpenUI.
 */
using System;
using System.Collections;
using UnityEngine;

public class PhoneLogin
{
    #region 系統字串
    public const ushort STRING_74 = 74; // 請輸入您的手機號碼與真實姓名領取驗證碼
    public const ushort STRING_79 = 79; // 驗證碼已送出,請輸入驗證碼,並進行驗證
    #endregion

    #region 系統訊息
    public const ushort MESSAGE_22 = 22; // 是否離開手機驗證?
    public const ushort MESSAGE_23 = 23; // 真實姓名須為二至八個中文字
    public const ushort MESSAGE_24 = 24; // 手機號碼格式有誤
    public const ushort MESSAGE_25 = 25; // 簡訊驗證碼輸入已錯誤{0}次\n任意錯誤{1}次將鎖定帳號身分參加遊戲之權利,須重新註冊玩家資料
    public const ushort MESSAGE_26 = 26; // 國外號碼請勿選擇台灣
    public const ushort MESSAGE_27 = 27; // 簡訊驗證碼輸入錯誤 
    public const ushort MESSAGE_28 = 28; // 此手機已申請過
    public const ushort MESSAGE_29 = 29; // 驗證成功
    public const ushort MESSAGE_31 = 31; // 非台灣手機號碼，若為台灣地區的手機號碼，\n請重新輸入。
    #endregion

    #region 簡訊驗證
    /// <summary>
    /// Id of the per-player sign counter that Response_Verify reads to get the number of wrong code
    /// entries.
    /// </summary>
    public const ushort SIGN_COUNT_ID_PHONE_INPUT_VERIFIED = 0x0132;
    /// <summary>
    /// Allowed wrong code entries. Response_Verify shows it beside the server's count of wrong
    /// entries, so a count of 1 shows 1 of 3.
    /// </summary>
    public const ushort SIGN_COUNT_VALUE_PHONE_INPUT_VERIFIED = 3;
    #endregion

    #region 
    /// <summary>
    /// Kind of request that is waiting for a server reply. Null means nothing is pending, so
    /// SendCommand accepts a new command.
    /// </summary>
    public enum EventCommand
    {
        Null,
        RequestCode,
        VerifyCode,
    }
    #endregion

    private bool _dialogYes;    // 擋確定框
    private bool _dialogDone;   // 擋確定框，等待

    private EventCommand _command; // 按鈕指令暫存器
    private const float MAX_COMMAND_TIME = 10.0f; // 指令有效時間

    /// <summary>
    /// Deadline of the pending command. Once it has passed, SendCommand accepts a new command even
    /// if no reply has arrived.
    /// </summary>
    private DateTime _commandTime = DateTime.Now;

    private PhoneLoginUI _UI;
    private PhoneLoginView _view;

    public string TrueName;				// 真實姓名
    public string InternationalCode;	// 國碼
    public string PhoneNumber;			// 手機號碼
    /// <summary>
    /// Raw text of the code box. SendCommand parses it into VerifyCode.
    /// </summary>
    public string VerifyString;
    public byte HandleID;
    /// <summary>
    /// Status code of the last server reply, read by Response_GetTie and Response_Verify; 0 means
    /// success.
    /// </summary>
    public byte Result;
    /// <summary>
    /// Set on every OpenUI call and run once by a non-forced CloseUI. While it is set, the back
    /// button of PhoneLoginUI does nothing.
    /// </summary>
    public Action _GotoRedirect; // 緊急跳轉處裡

    /// <summary>
    /// A second press while a command is pending and less than ten seconds old is ignored, so a
    /// double tap sends only once. A failed check shows its own message and returns without marking
    /// anything pending, so the player can correct the input and retry at once.
    /// </summary>
    public void SendCommand(EventCommand command)
    {
        if (_command != EventCommand.Null && DateTime.Now < _commandTime)
        {
            return;
        }

        switch (command)
        {
            // Client -> Server
            case EventCommand.RequestCode:
                if (!IsValid_TrueName(TrueName))
                {
                    return;
                }
                // On success, PhoneNumber is rewritten in place to the area code plus the digits.
                // The next button press copies the raw text from the input box again.
                if (!IsValid_PhoneNumber(ref PhoneNumber, InternationalCode))
                {
                    return;
                }

                _command = command;
                _commandTime = DateTime.Now.AddSeconds(MAX_COMMAND_TIME);
                PlayerControl.CurrentControl.Send_PhoneNumber_Tie();
                break;

            // Client -> Server
            case EventCommand.VerifyCode:
                uint verifyCode;
                if (!IsValid_VerifyCode(VerifyString, out verifyCode))
                {
                    return;
                }

                _command = command;
                _commandTime = DateTime.Now.AddSeconds(MAX_COMMAND_TIME);
                // VerifyCode is only set here, and only after parsing has succeeded.
                VerifyCode = verifyCode;
                PlayerControl.CurrentControl.Send_PhoneNumber_Verify();
                break;
        }
    }

    /// <summary>
    /// Accepts two to eight characters, each within 19968 to 40959 (U+4E00 to U+9FFF, the CJK
    /// Unified Ideographs block). Any other character, such as a Latin letter or a space, fails
    /// with MESSAGE_23.
    /// </summary>
    bool IsValid_TrueName(string name)
    {
        if (name == null || name.Length < 2 || name.Length > 8)
        {
            MessageDialog.Show(MESSAGE_23);
            return false;
        }
        for (int i = 0; i < name.Length; i++)
        {
            if (name[i] < 19968 || name[i] > 40959)
            {
                MessageDialog.Show(MESSAGE_23);
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// 檢查、並取得一個合法的手機號碼
    /// </summary>
    bool IsValid_PhoneNumber(ref string content, string internationalCode)
    {
        // CStr.InternationalCode holds pairs separated by '|': a label with the area code in
        // parentheses, then a 'min-max' digit count. The selected label must appear somewhere in
        // that text before the pairs are searched.
        if (!CStr.InternationalCode.Contains(internationalCode))
        {
            MessageDialog.Show("尚未選擇國碼");
            return false;
        }
        string[] codes = CStr.InternationalCode.Split('|');
        string areaCodeString = string.Empty;
        byte minNumber = 0;    // 最少國碼長度
        byte maxNumber = 0;    // 最大號碼長度
        // Looks for the label equal to the selection. For example, a pair 'Name(886)|9-10' gives
        // areaCodeString '886', minNumber 9 and maxNumber 10. If no label is equal, both limits
        // stay 0.
        for (int i = 0; i < codes.Length; i += 2)
        {
            if (codes[i] == internationalCode) // 符合目前選擇的國碼，做判斷號碼是否吻合規則
            {
                int start = codes[i].IndexOf('(') + 1;
                int end = codes[i].IndexOf(')');
                areaCodeString = codes[i].Substring(start, end - start);

                string[] numbers = codes[i + 1].Split('-');
                byte.TryParse(numbers[0], out minNumber);
                byte.TryParse(numbers[1], out maxNumber);
                break;
            }
        }

        // Dashes are removed before the length check, so '0912-345-678' counts as 10 digits.
        content = content.Replace("-", string.Empty);

        // The length limits apply to the digits as typed, before any leading 0 is dropped below.
        if (content == null || minNumber > content.Length || content.Length > maxNumber)
        {
            MessageDialog.Show(MESSAGE_24);
            return false;
        }
        for (int i = 0; i < content.Length; i++)
        {
            if (content[i] < '0' || content[i] > '9')
            {
                MessageDialog.Show(MESSAGE_24);
                return false;
            }
        }
        // For 886, Taiwan's calling code, a leading '09' loses its 0 and the number must then
        // start with 9. '0912345678' becomes '912345678' and passes, while '0212345678' stays
        // unchanged and is rejected with MESSAGE_31.
        if (areaCodeString == "886")
        {
            if (content.StartsWith("09"))
            {
                content = content.Substring(1);
            }
            if (!content.StartsWith("9"))
            {
                MessageDialog.Show(MESSAGE_31);
                return false;
            }
        }
        // The result is the area code followed by the digits with no separator, e.g.
        // '886912345678'.
        content = areaCodeString + content;
        return true;
    }
    /// <summary>
    /// Parses the code as an unsigned decimal number. Text with letters, a minus sign, or a value
    /// above uint.MaxValue throws inside the try and is reported as a format error. Leading zeros
    /// are lost, so '001234' becomes 1234.
    /// </summary>
    bool IsValid_VerifyCode(string content, out uint result)
    {
        bool isValid = false;
        result = 0;

        try
        {
            result = Convert.ToUInt32(content);
            isValid = true;
        }
        catch
        {
        }

        if (!isValid)
        {
            MessageDialog.Show("驗證碼格式有誤");
        }
        return isValid;
    }

    /// <summary>
    /// Parsed code from the last accepted VerifyCode command; only SendCommand sets it.
    /// </summary>
    public uint VerifyCode
    {
        get;
        private set;
    }

    /// <summary>
    /// 玩家帳號是否已綁定
    /// </summary>
    public bool AccountIsTied
    {
        get
        {
            // Reads the flag that Tie sets after a successful verification.
            return PlayerControl.CurrentControl.PlayerData.PhoneIsTied;
        }
    }

    /// <summary>
    /// Writes the verified name and the normalized phone number into the local player data and
    /// marks it tied, so a later OpenUI closes at once.
    /// </summary>
    void Tie()
    {
        PlayerControl.CurrentControl.PlayerData.Name = TrueName;
        PlayerControl.CurrentControl.PlayerData.PhoneNumber = PhoneNumber;
        PlayerControl.CurrentControl.PlayerData.PhoneIsTied = true;
    }

    /// <summary>
    /// An already tied account goes straight to CloseUI, which runs the redirect. For an untied
    /// account lacking static sign 3, nothing is shown and the redirect stays stored for a later
    /// CloseUI. The UI object is looked up only the first time it is needed.
    /// </summary>
    public void OpenUI(Action redirect)
    {
        _GotoRedirect = redirect; // 每次開UI都指派
        if (AccountIsTied)
        {
            CloseUI();
        }
        else
        {
            if (!PlayerControl.CurrentControl.PlayerData.StaticSign.HasSign(3))
            {
                return;
            }

            if (!_UI)
            {
                _UI = UIStation.Class<PhoneLoginUI>();
            }
            _UI.Show();
        }
    }

    /// <summary>
    /// A normal close runs the stored redirect once and then clears it. A forced close, as from the
    /// leave confirmation in PhoneLoginUI, clears it without running it. The form is hidden only if
    /// it was ever created.
    /// </summary>
    public void CloseUI(bool isForceClose = false)
    {
        if (!isForceClose && _GotoRedirect != null)
        {
            _GotoRedirect();
        }

        _GotoRedirect = null;

        if (_UI)
        {
            _UI.Hide();
        }
    }

    /// <summary>
    /// Server -> Client
    /// </summary>
    public void Response_GetTie()
    {
        // Clearing the pending command lets the player press again at once instead of waiting out
        // the ten seconds.
        _command = EventCommand.Null;
        _view = _UI.view;

        // 0 moves to the code entry page. 1 (already registered), 2 (bad format) and 3 (Taiwan
        // chosen for a foreign number) each show a message and stay on the request page. Any other
        // value shows nothing.
        if (Result == 0)
        {
            _UI.SetPage_Verify();
        }
        else
        {
            if (Result == 1)
            {
                MessageDialog.Show(MESSAGE_28);
            }
            else if (Result == 2)
            {
                MessageDialog.Show(MESSAGE_24);
            }
            else if (Result == 3)
            {
                MessageDialog.Show(MESSAGE_26);
            }
        }
    }
    /// <summary>
    /// Server -> Client
    /// </summary>
    public void Response_Verify()
    {
        _command = EventCommand.Null;

        // PhoneLogin is not a MonoBehaviour, so the completion coroutine runs on the UI object.
        if (Result == 0)
        {
            _UI.StartCoroutine(ProcessComplete());
        }
        else
        {
            // 1 shows the wrong-entry count together with the allowed limit, and 2 shows a plain
            // wrong-code message. Other values show nothing.
            if (Result == 1)
            {
                int wrongCount = PlayerControl.CurrentControl.PlayerData.StaticSignCount.GetCount(SIGN_COUNT_ID_PHONE_INPUT_VERIFIED);
                // The server's count of wrong entries, and the 3 allowed.
                MessageDialog.ShowContent(MESSAGE_25, new object[] { wrongCount, SIGN_COUNT_VALUE_PHONE_INPUT_VERIFIED });
            }
            else if (Result == 2)
            {
                MessageDialog.Show(MESSAGE_27);
            }
        }
    }

    /// <summary>
    /// Marks the account tied and shows the success message, then waits one frame before CloseUI
    /// runs the redirect and hides the form.
    /// </summary>
    IEnumerator ProcessComplete()
    {
        Tie();
        MessageDialog.Show(MESSAGE_29);
        yield return null;
        CloseUI();
    }
}
