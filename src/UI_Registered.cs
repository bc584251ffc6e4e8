/*
 * Unity registration form: Start wires the head-picture button, makes the two sex toggles
 * exclusive through their interactable flags, and fills the city, job, year, month and day
 * dropdowns, each with a "not chosen" caption at index 0. Picking a year or month rebuilds the day
 * list for that month. CheckInput reports whether the form is complete and shows a message for the
 * first missing field.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class UI_Registered : MonoBehaviour {
	[Header("Title")]
	public Text Title;
	
	[Header("頭圖姓別")]	
	public RawImage Head;
	public Button SelectHead;
	public Text SelTxt; 
	public Text SexTxt; 
	
	public Toggle Sex_M;
	public Toggle Sex_F;
	
	[Header("個人資料")]
	public Text NameLbl;
	public Text pName;
	public Text birthDay;
	public Dropdown birthYY;
	public Text birthDayYY;
	public Dropdown birthMM;
	public Text birthDayMM;
	public Dropdown birthDD;
	public Text birthDayDD;
	public Text Address;
	public Dropdown LAddress;
	public Text LocAddress;	
	public Text UnitTitle;
	public Dropdown LUnit;
	public Text UnitTxt;

	[Header("說明")]
	public Text Note;
	public Button Send;
	public Text SendLbl;
	
	[Header("金管家")]
	public Text DollName;
	public Text DollTalk;
	public RawImage Doll;
	public Text CoutinueTxt;
		
	[Header("條款")]
	public Text ic_Title;
	public Text ic_Note;
	
	List<string> TmpList;

	void Start () {
		SelectHead.onClick.AddListener(()=>{
			OpenEditPic();
		});

		// Choosing one toggle locks it and unlocks the other, so a choice can't be cleared; while
		// both are interactable, CheckInput treats sex as unchosen.
		Sex_M.onValueChanged.AddListener((bool isOn)=>{ Sex_M.interactable = !isOn; Sex_F.interactable = isOn; });
		Sex_F.onValueChanged.AddListener((bool isOn)=>{ Sex_M.interactable = isOn; Sex_F.interactable = !isOn; });
		
		LocAddress.gameObject.SetActive(false);
		// Entry 0 of the city list is replaced by the hidden label's text, so index 0 acts as the
		// placeholder rather than a city.
		TmpList = new List<string>( CStr.CityName );
		TmpList[0] = LocAddress.text;
		LAddress.ClearOptions();
		LAddress.AddOptions( TmpList );
		
		UnitTxt.gameObject.SetActive(false);
		TmpList = new List<string>( CStr.JobName );
		TmpList[0] = UnitTxt.text;
		LUnit.ClearOptions();
		LUnit.AddOptions( TmpList );

		int year = PlayerControl.HasInit? PlayerControl.CurrentControl.ServerTime.Year : DateTime.Now.Year;
		birthDayYY.gameObject.SetActive(false);
		TmpList.Clear();
		TmpList.Add( birthDayYY.text );
		// Years count down from the server year, or the local year before PlayerControl is ready:
		// for 2000 the options are placeholder, 1999 down to 1900.
		for (int i = 1; i <= 100 ; ++i)
			TmpList.Add( (year - i).ToString() );
		
		birthYY.ClearOptions();
		birthYY.AddOptions( TmpList );
		birthYY.onValueChanged.AddListener((int yy)=>{
			if( yy != 0 )
				UpdateBirthdaysDay();
		});
		
		birthDayMM.gameObject.SetActive(false);
		TmpList.Clear();
		TmpList.Add( birthDayMM.text );
		for (int i = 1; i <= 12 ; ++i)
			TmpList.Add( i.ToString() );
		
		birthMM.ClearOptions();
		birthMM.AddOptions( TmpList );
		birthMM.onValueChanged.AddListener((int mm)=>{ 
			if( mm != 0 )
				UpdateBirthdaysDay();
		});
		
		// Days hold only the placeholder until both year and month are chosen.
		birthDayDD.gameObject.SetActive(false);
		TmpList.Clear();
		TmpList.Add( birthDayDD.text );
		
		birthDD.ClearOptions();
		birthDD.AddOptions( TmpList );
	}
	
	void OpenEditPic(){
		CommonObject< PicturePick >.Object.OpenUI();
	}
	
	void UpdateBirthdaysDay(){
		if( birthYY.value <= 0 )return;
		if( birthMM.value <= 0 )return;
		// The year is read from the caption, since its index isn't a year; the month index equals
		// the month because index 0 is the placeholder.
		DateTime monthAllDay = new DateTime( Convert.ToInt32( birthYY.captionText.text ), birthMM.value, 1);
		// First day of the next month minus one day gives the month's length, e.g. February 2000
		// yields 29.
		monthAllDay = monthAllDay.AddMonths(1).AddDays(-1);
		var days = monthAllDay.Day;
		// Reset to the placeholder, since the old day may not exist in the new month.
		birthDD.value = 0;
		birthDayDD.gameObject.SetActive(false);
		TmpList.Clear();
		TmpList.Add( birthDayDD.text );

		for (int i = 1; i <= days ; ++i)
			TmpList.Add( i.ToString() );
		
		birthDD.ClearOptions();
		birthDD.AddOptions( TmpList );

	}
	
	public bool CheckInput(){
		// Checks run in the order of the EditMsg entries (sex, name, birth date, city, unit) and
		// stop at the first failure.
		if( Sex_M.interactable == Sex_F.interactable ){
			MessageDialog.ShowContent( 31, new object[]{ CStr.EditMsg[0] } );
			return false;
		}
		if( string.IsNullOrEmpty( pName.text ) ){
			MessageDialog.ShowContent( 31, new object[]{ CStr.EditMsg[1] } );
			return false;
		}
		if( birthYY.value == 0 || birthMM.value == 0 || birthDD.value == 0 ){
			MessageDialog.ShowContent( 31, new object[]{ CStr.EditMsg[2] } );
			return false;
		}
		if( LAddress.value == 0 ){
			MessageDialog.ShowContent( 31, new object[]{ CStr.EditMsg[3] } );
			return false;
		}
		if( LUnit.value == 0 ){
			MessageDialog.ShowContent( 31, new object[]{ CStr.EditMsg[4] } );
			return false;
		}
		return true;
	}
}
