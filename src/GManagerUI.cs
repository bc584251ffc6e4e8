/*
 * Runs the manager panel for a question-and-answer table. Create fills the dropdowns, each with a
 * placeholder option at index 0, hooks the controls and registers OnShowForm, which reloads
 * settings and status from GManager. The Check methods validate the inputs or GManager.Status, ask
 * for confirmation through numbered dialogs, and only then send requests through PlayerControl.
 * GManager calls UpdateSetTableResult, UpdateTableStatus or UpdateRankResult when new state is
 * stored. In the seconds dropdowns, index n means n+1 seconds.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System.Collections.Generic;


public class GManagerUI : UIController
{
    private GManagerView _view;
    public GManagerUI()
    {

    }

    protected override void Create()
    {
        _view = PrefabObject.GetComponent<GManagerView>();
        // The panel always opens on the settings page.
        _view.ic_Page.SetAllTogglesOff();
        _view.ic_Page_Set.isOn = true;
        _view.ic_Page_Set.Select();
        // The hidden placeholder label's text becomes option 0, so value 0 means nothing is
        // chosen, and CheckSetUpdate rejects it.
        _view.s1_Num_Text.gameObject.SetActive(false);
        List<string> data = new List<string>();
        data.Clear();
        data.Add(_view.s1_Num_Text.text);

        // Options 1 to 10 sit at their own index, so s1_Num.value is sent as the table number
        // directly.
        for (int i = 1; i <= 10; i++)
        {
            data.Add(i.ToString());
        }

        _view.s1_Num.ClearOptions();
        _view.s1_Num.AddOptions(data);
        _view.s2_Type_Text.gameObject.SetActive(false);
        data.Clear();
        data.Add(_view.s2_Type_Text.text);
        // The three styles take indices 1 to 3, which is the byte sent as the style; index 2 hides
        // the timer settings and uses Next instead of Stop.
        data.Add(R_String.Get(265));
        data.Add(R_String.Get(266));
        data.Add(R_String.Get(267));
        _view.s2_Type.ClearOptions();
        _view.s2_Type.AddOptions(data);
        _view.s5_Sec_Text.gameObject.SetActive(false);
        data.Clear();
        data.Add(_view.s5_Sec_Text.text);

        // Index 1 is "2秒", so index n means n+1 seconds: index 5 gives 6 seconds.
        for (int i = 2; i <= 20; i++)
        {
            data.Add(i.ToString() + "秒");
        }

        _view.s5_Sec.ClearOptions();
        _view.s5_Sec.AddOptions(data);
        // The ten per-question dropdowns share the same 2 to 20 second list, with the first
        // per-question placeholder text as option 0.
        data.Clear();
        data.Add(_view.SetSec_Text[0].text);

        for (int i = 2; i <= 20; i++)
        {
            data.Add(i.ToString() + "秒");
        }

        // SetSec and SetSec_Text must each hold at least ten entries.
        for (int i = 0; i < 10; i++)
        {
            _view.SetSec_Text[i].gameObject.SetActive(false);
            _view.SetSec[i].ClearOptions();
            _view.SetSec[i].AddOptions(data);

        }

        _view.s2_Type.onValueChanged.AddListener(ChangeDropdown_S2);
        _view.s3_By_pwd.onValueChanged.AddListener(ChangeInput_S3);
        // Both time-mode toggles share one handler, which ignores the toggle that is switched off.
        _view.s5_Self.onValueChanged.AddListener(ChangeInput_S5);
        _view.s5_Fixed.onValueChanged.AddListener(ChangeInput_S5);
        _view.s5_ToggleGroup.SetAllTogglesOff();
        // Fixed time is the default mode until UpdateSetTableResult loads stored values.
        _view.s5_Fixed.isOn = true;
        _view.s5_Fixed.Select();
        _view.ic_Return.onClick.AddListener(GoBack);
        _view.s8_SetUpdate.onClick.AddListener(CheckSetUpdate);
        _view.s9_RoomStatus.onClick.AddListener(CheckRoomStatus);
        _view.s9_QAStatus.onClick.AddListener(CheckQAStatus);
        _view.s10_StopQA.onClick.AddListener(CheckQAStop);
        _view.s10_Next.onClick.AddListener(CheckQANext);

        _view.ic_QA_Item.SetActive(false);
        _view.ic_QA_Item.transform.parent.gameObject.SetActive(false);
        _view.ic_QA_ScrollRect.enabled = true;
        _view.ic_QA_ScrollRect.gameObject.SetActive(true);
        _view.ic_Page_ViewQA.onValueChanged.AddListener(delegate (bool isOn)
        {
            if (isOn)
            {
                UpdateQAResult();
            }
        });
        _view.ic_QA_EmptyText.gameObject.SetActive(false);
        _view.ic_Rank_Item.SetActive(false);
        _view.ic_Rank_Item.transform.parent.gameObject.SetActive(false);
        _view.ic_Rank_ScrollRect.enabled = true;
        _view.ic_Rank_ScrollRect.gameObject.SetActive(true);
        // Opening the rank page only sends a table info request; the list is drawn later, when
        // UpdateRankResult runs.
        _view.ic_Page_Rank.onValueChanged.AddListener(delegate (bool isOn)
        {
            if (isOn)
            {
                PlayerControl.CurrentControl.Send_QATableInfo(GManager.Instance.TableNum);
            }
        });
        _view.ic_Rank_EmptyText.gameObject.SetActive(false);

        // Assigning the handler replaces any handler stored there before.
        EventHandler.OnShowForm = OnShowForm;
    }

    void OnShowForm()
    {
        UpdateSetTableResult();
        UpdateTableStatus();
    }

    public void ChangeDropdown_S2(int Value)
    {
        // Style index 2 hides the timer sections s5 to s7 and the Stop button and shows Next;
        // every other style does the reverse.
        _view.s5.SetActive(_view.s2_Type.value == 2 ? false : true);
        _view.s6.SetActive(_view.s2_Type.value == 2 ? false : true);
        _view.s7.SetActive(_view.s2_Type.value == 2 ? false : true);
        _view.s10_StopQA.gameObject.SetActive(_view.s2_Type.value == 2 ? false : true);
        _view.s10_Next.gameObject.SetActive(_view.s2_Type.value == 2 ? true : false);
        // With fixed time on, only the single seconds dropdown stays visible and the per-question
        // rows in s6 and s7 are hidden.
        if (_view.s2_Type.value != 2 && _view.s5_Fixed.isOn)
        {
            _view.s6.SetActive(false);
            _view.s7.SetActive(false);
            _view.s5_Sec.gameObject.SetActive(true);
        }
    }

    void ChangeInput_S3(bool isOn)
    {
        // The password input appears only while s3_By_pwd is off, which is also the only case in
        // which CheckSetUpdate reads it.
        _view.s3_Input.gameObject.SetActive(!_view.s3_By_pwd.isOn);
    }

    void ChangeInput_S5(bool isOn)
    {
        // A switch fires both toggles, so only the toggle turned on runs this and the change is
        // not handled twice.
        if (!isOn) return;
        _view.s6.SetActive(_view.s5_Self.isOn);
        _view.s7.SetActive(_view.s5_Self.isOn);
        _view.s5_Sec.gameObject.SetActive(!_view.s5_Self.isOn);
    }

    public void UpdateQAResult()
    {
        _view.ic_QA_Num.transform.parent.gameObject.SetActive(true);
        _view.ic_QA_Num.text = string.Format(R_String.Get(283), GManager.Instance._QAList.Count);
        // The empty text shows when there are zero questions; totalCount sizes the list and
        // RefillCells(0) rebuilds it from the first row.
        _view.ic_QA_EmptyText.gameObject.SetActive(GManager.Instance._QAList.Count <= 0);
        _view.ic_QA_ScrollRect.totalCount = GManager.Instance._QAList.Count;
        _view.ic_QA_ScrollRect.RefillCells(0);
    }

    public void UpdateRankResult()
    {
        _view.ic_Page_ViewQA_Content.gameObject.SetActive(false);
        _view.ic_Page_Rank_Content.gameObject.SetActive(true);
        // The tip and ranking labels show only when the status is 5.
        _view.Text_Tip.SetActive(GManager.Instance.Status == 5 ? true : false);
        _view.Text_Rank.SetActive(GManager.Instance.Status == 5 ? true : false);
        _view.ic_Rank_Num.transform.parent.gameObject.SetActive(true);
        _view.ic_Rank_Num.text = R_String.Get(291) + GManager.Instance.Result_ParticipantNum.ToString() + "     " + R_String.Get(292) + GManager.Instance.Result_QuestionNum.ToString();
        _view.ic_Rank_EmptyText.gameObject.SetActive(GManager.Instance.Items.Count <= 0);
        _view.ic_Rank_ScrollRect.totalCount = GManager.Instance.Items.Count;
        _view.ic_Rank_ScrollRect.RefillCells(0);
    }

    public void GoBack()
    {
        Hide();
    }

    protected override void OnBackPressed()
    {
        GoBack();
    }

    public void CheckSetUpdate()
    {
        // In both dropdowns, value 0 is the placeholder.
        if (_view.s1_Num.value == 0) return; //戰桌
        if (_view.s2_Type.value == 0) return; //答題方式
        // Settings can be sent only in status 0 or 5, and in status 5 choosing the current table
        // number is refused with dialog 53.
        if (GManager.Instance.Status != 0 && GManager.Instance.Status != 5) return;
        if (GManager.Instance.Status == 5 && _view.s1_Num.value == GManager.Instance.TableNum)
        {
            MessageDialog.Show(53, null, null, null);
            return;
        }
        int QA_Group = 0, _QA_pwd = 0;
        int[] _QA_Sec = new int[10];

        if (!_view.s3_By_pwd.isOn)
        {
            string pwdInput = _view.s3_Input.text.Trim();
            if (string.IsNullOrEmpty(pwdInput))
                return;

            // Convert.ToUInt16 throws on text that is not a number or is above 65535.
            _QA_pwd = System.Convert.ToUInt16(pwdInput);
        }
        //通關           
        if (string.IsNullOrEmpty(_view.s4_Input.text.Trim()))
            return;

        // Convert.ToInt16 throws on text outside the short range; parsed values outside 1 to 255
        // get dialog 56, e.g. "300" or "0".
        QA_Group = System.Convert.ToInt16(_view.s4_Input.text);
        if (QA_Group > 255 || QA_Group <= 0)
        {
            MessageDialog.Show(56, null, null, null);
            return;
        }

        // For style 2, all ten seconds stay 0.
        if (_view.s2_Type.value != 2)
        {
            if (_view.s5_Fixed.isOn)
            {
                if (_view.s5_Sec.value == 0)
                    return;

                for (int i = 0; i < 10; i++)
                {
                    // Fixed mode copies one value into all ten slots: index 4 gives 5 seconds
                    // each.
                    _QA_Sec[i] = _view.s5_Sec.value + 1;
                }
            }
            else
            {
                for (int i = 0; i < 10; i++)
                {
                    // A per-question dropdown left on its placeholder falls back to QA_Def_Sec,
                    // which starts at 2.
                    _QA_Sec[i] = _view.SetSec[i].value == 0 ? GManager.Instance.QA_Def_Sec : _view.SetSec[i].value + 1;
                }
            }
        }
        // Sending waits for dialog 41's callback, which uses the values captured here.
        MessageDialog.Show(41, null, () =>
        {
            PlayerControl.CurrentControl.Send_QASetTable((ushort)_view.s1_Num.value, (byte)QA_Group, (byte)_view.s2_Type.value, (ushort)_QA_pwd, _QA_Sec);
        }, null);


    }

    public void UpdateSetTableResult()
    {
        // The stored table number is used directly as the dropdown index, matching options 1 to
        // 10.
        _view.s1_Num.value = GManager.Instance.TableNum; //戰桌
        _view.s2_Type.value = GManager.Instance.QA_Style; //答題方式
        // Password 0 means none: the toggle is turned on and the input is cleared.
        _view.s3_By_pwd.isOn = GManager.Instance.QA_pwd == 0;
        _view.s3_Input.text = GManager.Instance.QA_pwd == 0 ? string.Empty : GManager.Instance.QA_pwd.ToString();

        //通關碼
        _view.s4_Input.text = GManager.Instance.QA_Group.ToString();

        // If all ten seconds equal the first, fixed mode is restored with that value; otherwise
        // per-question mode is selected, e.g. ten times 5 gives fixed index 4.
        bool isSelf = true;
        byte secLine = GManager.Instance.QA_Sec[0];
        for (int i = 0; i < 10; i++)
        {
            // Converts seconds back to an index, so 6 seconds gives index 5, while 0 goes back to
            // the placeholder.
            _view.SetSec[i].value = GManager.Instance.QA_Sec[i] == 0 ? 0 : (GManager.Instance.QA_Sec[i] - 1);
            if (secLine != GManager.Instance.QA_Sec[i])
            {
                isSelf = false;
            }
        }
        if (isSelf)
        {
            _view.s5_Fixed.isOn = true;
            _view.s5_Fixed.Select();
            _view.s5_Sec.value = secLine == 0 ? 0 : (secLine - 1);
        }
        else
        {
            _view.s5_Self.isOn = true;
            _view.s5_Self.Select();
        }
        // Runs the style visibility rules again so the sections match the loaded style and time
        // mode.
        ChangeDropdown_S2(_view.s2_Type.value);
        // Dialog 54 appears on every call, including calls through OnShowForm.
        MessageDialog.Show(54, null, null, null);
    }

    /// <summary>
    /// Table 0 means nothing is set. Status 0 or 5 sends RoomOpen code 1 after dialogs 45 and 46;
    /// any other status sends code 2 after dialogs 47 and 48.
    /// </summary>
    public void CheckRoomStatus()
    {
        if (GManager.Instance.TableNum == 0) return;
        if (GManager.Instance.Status == 0 || GManager.Instance.Status == 5)
        {
            MessageDialog.Show(45, null, () =>
            {
                MessageDialog.Show(46, () =>
                {
                    PlayerControl.CurrentControl.Send_QATable_RoomOpen(GManager.Instance.TableNum, 1);
                }, null, null);

            }, null);
        }
        else
        {
            MessageDialog.Show(47, null, () =>
            {
                MessageDialog.Show(48, () =>
                {
                    PlayerControl.CurrentControl.Send_QATable_RoomOpen(GManager.Instance.TableNum, 2);
                }, null, null);

            }, null);
        }
    }

    /// <summary>
    /// Status 1 sends Start code 1 after dialogs 49 and 50, and statuses 2 to 4 send code 2 after
    /// dialogs 51 and 52. Any other status does nothing.
    /// </summary>
    public void CheckQAStatus()
    {
        if (GManager.Instance.TableNum == 0) return;
        if (GManager.Instance.Status == 1)
        {
            MessageDialog.Show(49, null, () =>
            {
                MessageDialog.Show(50, () =>
                {
                    PlayerControl.CurrentControl.Send_QATable_Start(GManager.Instance.TableNum, 1);
                }, null, null);

            }, null);
        }
        else if (GManager.Instance.Status == 2 || GManager.Instance.Status == 3 || GManager.Instance.Status == 4)
        {
            MessageDialog.Show(51, null, () =>
            {
                MessageDialog.Show(52, () =>
                {
                    PlayerControl.CurrentControl.Send_QATable_Start(GManager.Instance.TableNum, 2);
                }, null, null);

            }, null);
        }
    }

    public void CheckQAStop()
    {
        if (GManager.Instance.TableNum == 0) return;
        // Stop is not used with style 2. Status 2 or 3 sends Stop code 1 and status 4 sends code
        // 2.
        if (GManager.Instance.QA_Style == 2) return;
        if (GManager.Instance.Status == 2 || GManager.Instance.Status == 3)
        {
            MessageDialog.Show(43, null, () =>
            {
                PlayerControl.CurrentControl.Send_QATable_Stop(GManager.Instance.TableNum, 1);
            }, null);
        }
        else if (GManager.Instance.Status == 4)
        {
            MessageDialog.Show(44, null, () =>
            {
                PlayerControl.CurrentControl.Send_QATable_Stop(GManager.Instance.TableNum, 2);
            }, null);
        }
    }

    public void CheckQANext()
    {
        if (GManager.Instance.TableNum == 0) return;
        // Next applies only to style 2, and only in status 2 or 3.
        if (GManager.Instance.QA_Style != 2) return;
        if (GManager.Instance.Status == 2 || GManager.Instance.Status == 3)
        {
            MessageDialog.Show(42, null, () =>
            {
                PlayerControl.CurrentControl.Send_QATable_NextQA();
            }, null);
        }
    }

    public void UpdateTableStatus()
    {
        // The Stop button label switches to another string in status 4.
        _view.s10_StopQA_Text.text = GManager.Instance.Status == 4 ? R_String.Get(288) : R_String.Get(287);
        _view.QuestionNum.text = "題號:" + GManager.Instance.QuestionNum.ToString();
        // The question number is hidden in status 0.
        _view.QuestionNum.gameObject.SetActive(GManager.Instance.Status == 0 ? false : true);
        switch (GManager.Instance.Status)
        {
            case 0:
                _view.s9_Btn_Room_Text.text = R_String.Get(275);
                _view.s9_RoomStatus_Text.text = R_String.Get(273);
                _view.s9_Btn_QA_Text.text = R_String.Get(280);
                _view.s9_QAStatus_Text.text = R_String.Get(277);
                break;
            case 1:
                _view.s9_Btn_Room_Text.text = R_String.Get(276);
                _view.s9_RoomStatus_Text.text = R_String.Get(274);
                _view.s9_Btn_QA_Text.text = R_String.Get(280);
                _view.s9_QAStatus_Text.text = R_String.Get(277);
                break;
            case 2:
                _view.s9_Btn_Room_Text.text = R_String.Get(276);
                _view.s9_RoomStatus_Text.text = R_String.Get(274);
                _view.s9_Btn_QA_Text.text = R_String.Get(281);
                _view.s9_QAStatus_Text.text = R_String.Get(278);
                break;
            case 3:
                _view.s9_Btn_Room_Text.text = R_String.Get(276);
                _view.s9_RoomStatus_Text.text = R_String.Get(273);
                _view.s9_Btn_QA_Text.text = R_String.Get(281);
                _view.s9_QAStatus_Text.text = R_String.Get(278);
                break;
            // Status 4 changes only the QA status text and the room labels keep their previous
            // values; statuses above 5 change none of these four labels.
            case 4:
                _view.s9_QAStatus_Text.text = R_String.Get(279);
                break;
            case 5:
                _view.s9_Btn_Room_Text.text = R_String.Get(275);
                _view.s9_RoomStatus_Text.text = "該場次已結束";
                _view.s9_Btn_QA_Text.text = R_String.Get(280);
                _view.s9_QAStatus_Text.text = "請設定新場次";
                break;
        }

    }
}
