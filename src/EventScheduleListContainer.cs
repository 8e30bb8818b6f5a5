/*
 * Builds a list of schedule rows grouped by day and scrolls it to a chosen row. SetScheduleData
 * runs as a coroutine. It clears the container, adds a separator each time the day changes, and
 * adds one row per entry. It then waits until the frame ends, adds a panel-sized widget under the
 * chosen separator, and moves the scroll view to the chosen row. The move offset is kept so Reset
 * can restore it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Beltelio.Util;
using UnityEngine;

/// <summary>
/// スケジュールリスト格納クラス
/// </summary>
public class EventScheduleListContainer : Beltelio.Scene.BaseScript
{
	[SerializeField]
	private ListContainerWithSeparator listContainer;
	[SerializeField]
	internal UIScrollView scrollview;
	/// <summary>
	/// Copied into every row's data in SetScheduleData, so it must be assigned before that call for
	/// rows to receive it.
	/// </summary>
	public System.Action onReturnMatch;
	public System.Action onAddReturnMatch;
	
	/// <summary>
	/// スケジュールデータがセットされているかどうか
	/// </summary>
	public bool isContainersLoaded { get; private set; }
	
	/// <summary>
	/// 日付ごとのリスト
	/// </summary>
	public List<EventScheduleSeparator> separatorList { get; private set; }
	
	/// <summary>
	/// クエスト一覧
	/// </summary>
	public List<EventScheduleListItem> eventList { get; private set; }
	
	/// <summary>
	/// リストの初期位置
	/// </summary>
	private Vector3 listContainerStartMoveRelatives;
	
	/// <summary>
	/// 午前中かどうか
	/// </summary>
	private bool IsNoon { get { return 12 > DateTimeUtil.Now.Hour; } }
	
	
	/// <summary>
	/// スケジュールのデータをセット
	/// </summary>
	/// <param name="dataList"></param>
	public IEnumerator SetScheduleData(List<EventScheduleHelper.ScheduleData> dataList, bool isTrainingSchedule = false)
	{
		ClearContainer();
		isContainersLoaded = true;
		separatorList = new List<EventScheduleSeparator>();
		eventList = new List<EventScheduleListItem>();
		// Holds the smallest day difference seen so far; starting at int.MaxValue makes the first
		// separator the target.
		int tmpDiff = int.MaxValue;
		EventScheduleHelper.ScheduleData prevEventScheduleData = null;
		GameObject target = null;
		GameObject targetSchedule = null;
		GameObject targetTrainingSchedule = null;
		EventScheduleHelper.ScheduleData targetScheduleData = null;
		// With training schedules, the first qualifying row becomes the training target and this
		// flag clears, so the next qualifying row becomes the regular target.
		bool isTrainingFirstFlag = isTrainingSchedule;
		bool skipIfTodayEndedScheduleIsExists = false;
		
		foreach (var aData in dataList)
		{
			// Ticket quests get no row and leave prevEventScheduleData unchanged, so they never
			// start a separator.
			if (aData.isTicketQuest)
			{
				continue;
			}
			
			
			// 前のイベントスケジュールと日付が違ったら
			if (prevEventScheduleData == null || prevEventScheduleData.IsNotSameDay(aData) == true)
			{
				int diff = aData.dayDifferenceFromNow;
				// Only days with a difference of at most 1 are listed. prevEventScheduleData is
				// not updated for a skipped entry, so every later entry of that day is checked
				// again and skipped too.
				if (1 >= diff)
				{
					if (IsTommorowSchuduleData(aData.startAt) && IsNoon)
					{
						// A next-day entry while IsNoon is true ends the loop, so nothing after it
						// is added.
						break;
					}
					
					var tmpTarget = AddSeparator(aData.startAt, listContainer);
					// Ties go to the later separator; for days with differences 1 then 0, tmpDiff
					// goes from int.MaxValue to 1 to 0, and the day-0 separator ends as the
					// target.
					if (diff <= tmpDiff)
					{
						target = tmpTarget;
						tmpDiff = diff;
					}
				}
				else
				{
					continue;
				}
				
				prevEventScheduleData = aData;
			}
			
			aData.onRefreshReserve = OnRefreshReserve;
			aData.onReturnMatch = onReturnMatch;
			aData.onAddReturnMatch = onAddReturnMatch;
			var listItemParam = new ListItemParam(aData);
			var eventItem = listContainer.Add<EventScheduleListItem>(listItemParam);
			var tmpTargetSchedule = eventItem.gameObject;
			eventList.Add(eventItem);

			// A row can become a target only if it is the first one that has not ended and whose
			// start-day difference is zero or more.
			if (targetSchedule == null && aData.isNotEnded && 0 <= aData.startDaySubstractNow)
			{
				if(isTrainingFirstFlag)
				{
					targetTrainingSchedule = tmpTargetSchedule;
					isTrainingFirstFlag = false;
				}
				else
				{
					targetSchedule = tmpTargetSchedule;
					targetScheduleData = aData;
				}
			}
			else if(isTrainingSchedule && !isTrainingFirstFlag && targetSchedule == null)
			{
				// This is set when a later row fails to qualify after the training target was
				// taken and before a regular target is found. It blocks the forced training jump
				// below.
				skipIfTodayEndedScheduleIsExists = true;
				
			}

			
			prevEventScheduleData = aData;
		}
		
		// The reposition runs before the end-of-frame wait so that row positions read afterwards
		// match the final layout.
		listContainer.TableReposition();
		listContainer.ResetPosition();

		// 強制スクロールバグ対策苦肉の策		
		yield return YieldInstructionCache.WaitForEndOfFrame;
		
		
		if(isTrainingSchedule)
		{
			var isForceShowTargetTrainingSchedule = !skipIfTodayEndedScheduleIsExists && targetScheduleData != null && (targetScheduleData.startAt > DateTimeUtil.Now);
			// Falls back to the training row when a later regular target was not blocked, when no
			// regular target exists, or when the regular target lies on a later day.
			if(isForceShowTargetTrainingSchedule || targetSchedule == null || 0 < targetScheduleData.dayDifferenceFromNow)
			{
				targetSchedule = targetTrainingSchedule;
			}
		}
		
		// コンテナの表示位置を決める
		SetContainerPosition(target);
		
		// スクロールの移動位置を決める
		SetMoveRelative(targetSchedule);
	}
	
	/// <summary>
	/// リセット
	/// </summary>
	public void Reset()
	{
		// If SetMoveRelative has not run, the stored offset is the zero vector and only the reset
		// applies.
		listContainer.ResetPosition();
		listContainer.scrollView.MoveRelative(listContainerStartMoveRelatives);
	}
	
	/// <summary>
	/// コンテナの中身を消す
	/// </summary>
	public void ClearContainer()
	{
		isContainersLoaded = false;
		listContainer.Clear();
	}
	
	/// <summary>
	/// スケジュールのセパレーターを追加
	/// </summary>
	/// <param name="schedule"></param>
	/// <param name="listContainer"></param>
	/// <returns></returns>
	private GameObject AddSeparator(DateTime schedule, ListContainerWithSeparator listContainer)
	{
		var separator = listContainer.AddSeparator<EventScheduleSeparator>(schedule);
		separatorList.Add(separator.GetComponent<EventScheduleSeparator>());
		
		return separator;
	}
	
	private bool IsTommorowSchuduleData(DateTime schuduleData)
	{
		// Compares whole-day counts since DateTime.MinValue, so only the date matters: 23:30
		// against 00:10 of the next day counts as one day.
		return (schuduleData - DateTime.MinValue).Days == (DateTimeUtil.Now - DateTime.MinValue).Days + 1; // 翌日スケジュールか
	}
	
	/// ---------------------------------------------------
	/// Container
	/// ---------------------------------------------------
	
	/// <summary>
	/// スケジュール選択中のコンテナの位置を決める
	/// </summary>
	/// <param name="targetSeparator"></param>
	private void SetContainerPosition(GameObject targetSeparator)
	{
		if (targetSeparator != null)
		{
			// The widget has a top pivot, sits at the separator's origin and takes the panel's
			// size, so it spans one panel height below the separator.
			var widget = NGUITools.AddChild<UIWidget>(targetSeparator);		
			widget.pivot = UIWidget.Pivot.Top;
			widget.transform.Identify();
			widget.width = (int)listContainer.panel.width;
			widget.height = (int)listContainer.panel.height;
		}
	}
	
	/// <summary>
	/// 移動差分を計算してセット
	/// </summary>
	/// <param name="targetScheduleListItem"></param>
	private void SetMoveRelative(GameObject targetScheduleListItem)
	{
		// Example: a row at local y -500 gives an upward offset of 500 - 105 = 395; Reset applies
		// the stored offset again.
		if (targetScheduleListItem != null)
		{
			// 差分取得
			listContainerStartMoveRelatives = Vector3.up * (- (targetScheduleListItem.transform.localPosition.y) - 105);
			listContainer.scrollView.MoveRelative(listContainerStartMoveRelatives);
		}
	}
	
	private void OnRefreshReserve()
	{
		for (int i = 0; i < eventList.Count; i++)
		{
			// Passed to each row's data as onRefreshReserve, so a release on one row updates the
			// booking marker on all rows.
			eventList[i].SetBookingDisplay();
		}
	}
}
