/*
 * Chooses an advert row from the R_AD table and opens or closes ADUI for it. OpenUI and
 * ConditionOpen store the chosen row in _data. ADUI reads it through Data on show, and GoClick and
 * GoBack check it. The UI is fetched from UIStation on first need and then reused.
 */
using UnityEngine;
using System.Collections.Generic;

public class AdvertiseControl
{
    ADUI _UI;

    R_AD _data;
    public R_AD Data { get { return _data; } }

    public bool IsLoginOpen;

    public void OpenUI()
    {
        _data = GetData();
        if (_data == null)
        {
            CloseUI();
            return;
        }

        // Closes instead of showing in two cases: Show is iOS and the player already holds the
        // row's DaySign, or Show is Android and IsLoginOpen is false.
        if (_data.Show == R_AD.Options.iOS && PlayerControl.CurrentControl.PlayerData.StaticSign.HasSign(_data.DaySign))
        {
            CloseUI();
            return;
        }

        if (_data.Show == R_AD.Options.Android && !IsLoginOpen)
        {
            CloseUI();
            return;
        }

        if (!_UI)
        {
            _UI = UIStation.Class<ADUI>();
        }
        _UI.Show();
    }

    public void ConditionOpen(R_AD.Options opt = R_AD.Options.無點擊)
    {
        // The default option returns at once, so a call without an argument never opens the
        // advert.
        if (opt == R_AD.Options.無點擊)
        {
            return;
        }

        _data = GetData(opt);
        if (_data == null)
        {
            return;
        }

        if (!_UI)
        {
            _UI = UIStation.Class<ADUI>();
        }
        _UI.Show();
    }

    public void CloseUI()
    {
        // Clearing IsLoginOpen means a later OpenUI on an Android-shown row closes again unless
        // the flag is set first.
        IsLoginOpen = false;
        if (_UI)
        {
            _UI.Hide();
        }
    }

    R_AD GetData()
    {
        List<R_AD> list = TableData.GetList<R_AD>();

        R_AD win = null;
        // win is overwritten on each match, so the last matching Android row in table order is
        // used; the result is null when none matches.
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].Platform == R_AD.Options.Android &&
                list[i].Show != R_AD.Options.複賽宣傳 && list[i].Show != R_AD.Options.複賽廣告 &&
                list[i].Show != R_AD.Options.決賽宣傳 && list[i].Show != R_AD.Options.決賽廣告)
            {
                win = list[i];
            }
        }

        return win;
    }

    R_AD GetData(R_AD.Options opt)
    {
        List<R_AD> list = TableData.GetList<R_AD>();

        R_AD win = null;
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].Platform == R_AD.Options.Android && list[i].Show == opt)
            {
                win = list[i];
            }
        }

        return win;
    }

    public void GoClick()
    {
        if (_data == null)
        {
            return;
        }

        // Click values other than the three listed do nothing.
        switch (_data.Click)
        {
            case R_AD.Options.無點擊:
                break;
            case R_AD.Options.iOS:
                GoBack();
                break;
            case R_AD.Options.Android:
                if (string.IsNullOrEmpty(_data.Url))
                {
                    MessageDialog.ShowFloatText("沒有連結網址！");
                }
                else
                {
                    Application.OpenURL(_data.Url);
                }
                break;
        }
    }

    public void GoBack()
    {
        if (_data == null)
        {
            return;
        }

        CloseUI();
    }
}
