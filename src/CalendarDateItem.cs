/*
 * Cell button that passes its displayed day number to its owning CalendarController.
 */
using UnityEngine;
using UnityEngine.UI;

public class CalendarDateItem : MonoBehaviour {

	public CalendarController _calendarInstance;

	public void OnDateItemClick(){
		_calendarInstance.OnDateItemClick (gameObject.GetComponentInChildren<Text>().text);
	}
}
