/*
 * Runs countdown callbacks for three timer kinds through one TimerManager component. Timer,
 * UnScaleTimer and FixedUpdateTimer each join a static list when started. Update ticks Timer with
 * scaled frame time and UnScaleTimer with unscaled time, while FixedUpdate ticks FixedUpdateTimer
 * with the fixed step. Each tick lowers m_curTime, fires the callback at zero, counts down loops,
 * then either reloads the interval or finishes with the finish callback. Stopped timers stay
 * listed until the next tick drops them. Because the lists are static, timers tick only while a
 * TimerManager is active, and each extra active manager ticks them again.
 */
using UnityEngine;

using System;

using System.Collections.Generic;

public class TimerManager : MonoBehaviour
{
    /// <summary>
    /// Each list is locked while it is ticked and while timers are added or removed.
    /// </summary>
    private static List<Timer> m_timerList = new List<Timer>();
    private static List<FixedUpdateTimer> m_fixedUpdateTimer = new List<FixedUpdateTimer>();
    private static List<UnScaleTimer> m_unscaleTimer = new List<UnScaleTimer>();

    private void Update()
    {
		lock (m_timerList)
		{
	        // Count is re-read on every pass because RemoveAt shrinks the list. A callback that
	        // starts another timer re-enters the lock on the same thread and appends it, so it is
	        // ticked later in this same pass.
	        for (var i = 0; i < m_timerList.Count; i++)
	        {
	            // This check comes before the running check, so a paused timer keeps its remaining
	            // time, and a paused timer that was stopped stays listed until it is resumed.
	            if (m_timerList[i].isPausing)
	            {
	                continue;
	            }
	            if (m_timerList[i].isRunning)
	            {
	                // With interval 1 and frames of 0.4 seconds, m_curTime goes 0.6, 0.2, -0.2, so
	                // the callback fires on the third frame.
	                m_timerList[i].m_curTime -= Time.deltaTime;
	                if (m_timerList[i].m_curTime <= 0)
	                {
	                    if (m_timerList[i].m_callbackAction != null)
	                    {
	                        m_timerList[i].m_callbackAction();
	                    }
	                    // A timer that its callback stopped or removed is dropped on the next tick,
	                    // without the finish callback.
	                    if (!m_timerList[i].isRunning)
	                    {
	                        continue;
	                    }
	                    // A loop count of 3 fires the callback three times and then the finish
	                    // callback. A count of 0 or less still fires once, because the first
	                    // decrement already reaches zero or below.
	                    m_timerList[i].m_curLoopCount--;
	                    if (m_timerList[i].m_curLoopCount <= 0)
	                    {
	                        // Cleared before the finish callback, so that callback can call Start
	                        // to run the timer again.
	                        m_timerList[i].isRunning = false;
	                        if (m_timerList[i].m_finishCallBackAction != null)
	                        {
	                            m_timerList[i].m_finishCallBackAction();
	                        }
	                        // A finish callback that restarts the timer keeps it listed. Stepping i
	                        // back keeps the element that shifts into slot i from being skipped.
	                        if (!m_timerList[i].isRunning)
	                        {
	                            m_timerList.RemoveAt(i);
	                            i--;
	                        }
	                    }
	                    else
	                    {
	                        // The overshoot is dropped: the -0.2 in the earlier example is lost,
	                        // so repeated intervals drift later by up to one frame each.
	                        m_timerList[i].m_curTime = m_timerList[i].m_interval;
	                    }
	                }
	            }
	            else
	            {
	                // Timers stopped by Stop or RemoveTimer leave here, without the finish
	                // callback.
	                m_timerList.RemoveAt(i);
	                i--;
	            }
	        }
		}

		lock (m_unscaleTimer)
		{
			for (var i = 0; i < m_unscaleTimer.Count; i++)
			{
				if (m_unscaleTimer[i].isPausing)
				{
					continue;
				}
				if (m_unscaleTimer[i].isRunning)
				{
					// Unscaled time keeps these timers counting while Time.timeScale is 0.
					m_unscaleTimer[i].m_curTime -= Time.unscaledDeltaTime;
					if (m_unscaleTimer[i].m_curTime <= 0)
					{
						if (m_unscaleTimer[i].m_callbackAction != null)
						{
							m_unscaleTimer[i].m_callbackAction();
						}
						if (!m_unscaleTimer[i].isRunning)
						{
							continue;
						}
						m_unscaleTimer[i].m_curLoopCount--;
						if (m_unscaleTimer[i].m_curLoopCount <= 0)
						{
							m_unscaleTimer[i].isRunning = false;
							if (m_unscaleTimer[i].m_finishCallBackAction != null)
							{
								m_unscaleTimer[i].m_finishCallBackAction();
							}
							if (!m_unscaleTimer[i].isRunning)
							{
								m_unscaleTimer.RemoveAt(i);
								i--;
							}
						}
						else
						{
							m_unscaleTimer[i].m_curTime = m_unscaleTimer[i].m_interval;
						}
					}
				}
				else
				{
					m_unscaleTimer.RemoveAt(i);
					i--;
				}
			}
		}
    }

    private void FixedUpdate()
    {
		lock (m_fixedUpdateTimer)
		{
	        for (int i = 0; i < m_fixedUpdateTimer.Count; i++)
	        {
	            if (m_fixedUpdateTimer[i].isPausing)
	            {
	                continue;
	            }
	            if (m_fixedUpdateTimer[i].isRunning)
	            {
	                // Counts once per physics step. With a 0.02 step, an interval of 0.1 fires
	                // every fifth step.
	                m_fixedUpdateTimer[i].m_curTime -= Time.fixedDeltaTime;
	                if (m_fixedUpdateTimer[i].m_curTime <= 0)
	                {
	                    if (m_fixedUpdateTimer[i].m_callbackAction != null)
	                    {
	                        m_fixedUpdateTimer[i].m_callbackAction();
	                    }
	                    if (!m_fixedUpdateTimer[i].isRunning)
	                    {
	                        continue;
	                    }
	                    m_fixedUpdateTimer[i].m_curLoopCount--;
	                    if (m_fixedUpdateTimer[i].m_curLoopCount <= 0)
	                    {
	                        m_fixedUpdateTimer[i].isRunning = false;
	                        if (m_fixedUpdateTimer[i].m_finishCallBackAction != null)
	                        {
	                            m_fixedUpdateTimer[i].m_finishCallBackAction();
	                        }
	                        if (!m_fixedUpdateTimer[i].isRunning)
	                        {
	                            m_fixedUpdateTimer.RemoveAt(i);
	                            i--;
	                        }
	                    }
	                    else
	                    {
	                        m_fixedUpdateTimer[i].m_curTime = m_fixedUpdateTimer[i].m_interval;
	                    }
	                }
	            }
	            else
	            {
	                m_fixedUpdateTimer.RemoveAt(i);
	                i--;
	            }
	        }
		}
    }

    public static void AddTimer(Timer timer)
    {
		lock (m_timerList)
		{
	        // The Contains check lists a timer only once, so calling Start twice restarts its
	        // countdown without ticking it twice.
	        if (!m_timerList.Contains(timer))
	        {
	            m_timerList.Add(timer);
	        }
		}
    }

    /// <summary>
    /// Stops the timer at once, and the finish callback never fires. Update drops the entry on its
    /// next tick, so a callback can remove timers without shifting the list being ticked.
    /// </summary>
    public static void RemoveTimer(Timer timer)
    {
		 lock (m_timerList)
		 {
	         if (m_timerList.Contains(timer)) {
	             timer.isRunning = false;
	         }
		}
    }

	public static void AddUnScaleTimer(UnScaleTimer timer)
	{
		lock (m_unscaleTimer)
		{
			if (!m_unscaleTimer.Contains(timer))
			{
				m_unscaleTimer.Add(timer);
			}
		}
	}

    /// <summary>
    /// Like RemoveTimer, this only stops a listed timer; the next Update drops it.
    /// </summary>
    public static void RemoveUnScaleTimer(UnScaleTimer timer)
	{
		 lock (m_unscaleTimer)
		 {
	         if (m_unscaleTimer.Contains(timer)) {
	             timer.isRunning = false;
	         }
		}
    }
	
	public static void AddFixedUpdateTimer(FixedUpdateTimer timer)
	{
		lock (m_fixedUpdateTimer)
		{
	        if (!m_fixedUpdateTimer.Contains(timer))
	        {
	            m_fixedUpdateTimer.Add(timer);
	        }
		}
	}
	
	/// <summary>
	/// Stops a listed fixed timer; the next FixedUpdate drops it.
	/// </summary>
	public static void RemoveFixedUpdateTimer(FixedUpdateTimer timer)
	{
		 lock (m_fixedUpdateTimer)
		 {
	         if (m_fixedUpdateTimer.Contains(timer)) {
	             timer.isRunning = false;
	         }
		 }
	}
}

public class Timer
{
    /// <summary>
    /// Running and pausing are separate flags: Pause keeps a timer listed and frozen, and Stop ends
    /// it.
    /// </summary>
    public bool isRunning;
    public bool isPausing;
    /// <summary>
    /// 每次回调的方法
    /// </summary>
    public Action m_callbackAction;
    /// <summary>
    /// 完成后的回调方法
    /// </summary>
    public Action m_finishCallBackAction;
    /// <summary>
    /// 当前循环次数
    /// </summary>
    public int m_curLoopCount;
    /// <summary>
    /// 循环总次数
    /// </summary>
    public int m_loopCount;
    /// <summary>
    /// 循环次数
    /// </summary>
    private int loopCount;
    /// <summary>
    /// 间隔时间
    /// </summary>
    public float m_interval;
    /// <summary>
    /// 当前时间
    /// </summary>
    public float m_curTime;

    /// <summary>
    /// The constructor does not register the timer or set m_curTime; nothing ticks until Start.
    /// </summary>
    public Timer(float interval, int loopCount, Action callback, Action finishCallback = null)
    {
        m_interval = interval;
        m_loopCount = loopCount;
        this.loopCount = loopCount;
        m_callbackAction = callback;
        m_finishCallBackAction = finishCallback;
        isRunning = false;
    }

    /// <summary>
    /// Puts the timer back in a stopped state. If it is still listed, the next tick removes it, so
    /// Start is needed to run it again. m_curLoopCount is left alone because Start reloads it.
    /// </summary>
    public void ResetTimer()
    {
        m_curTime = m_interval;
        // m_loopCount is public and may have been changed; the private copy restores the
        // constructor's value.
        m_loopCount = loopCount;
        isRunning = false;
        isPausing = false;
    }

    /// <summary>
    /// The counters are reset before registering. On a timer that is already listed, this restarts
    /// it from a full interval and loop count.
    /// </summary>
    public void Start()
    {
        m_curLoopCount = m_loopCount;
        m_curTime = m_interval;
        isRunning = true;
        TimerManager.AddTimer(this);
    }

    /// <summary>
    /// The finish callback never fires for a stopped timer. The list entry stays until the next
    /// tick.
    /// </summary>
    public void Stop()
    {
        isRunning = false;
    }

    public void Pause()
    {
        isPausing = true;
    }

    public void Resume()
    {
        isPausing = false;
    }

}

/// <summary>
/// 帧率同步的Timer，功能和Timer一样
/// </summary>
public class FixedUpdateTimer
{
    public bool isRunning;
    /// <summary>
    /// 是否停止计算时间
    /// </summary>
    public bool isPausing;
    /// <summary>
    /// 每次回调的方法
    /// </summary>
    public Action m_callbackAction;
    /// <summary>
    /// 完成后的回调方法
    /// </summary>
    public Action m_finishCallBackAction;
    /// <summary>
    /// 当前循环次数
    /// </summary>
    public int m_curLoopCount;
    /// <summary>
    /// 循环总次数
    /// </summary>
    public int m_loopCount;
    /// <summary>
    /// 循环次数
    /// </summary>
    private int loopCount;
    /// <summary>
    /// 间隔时间
    /// </summary>
    public float m_interval;
    /// <summary>
    /// 当前时间
    /// </summary>
    public float m_curTime;
	
    public FixedUpdateTimer(float interval, int loopCount, Action callback, Action finishCallback = null)
    {
        m_interval = interval;
        m_loopCount = loopCount;
        this.loopCount = loopCount;
        m_callbackAction = callback;
        m_finishCallBackAction = finishCallback;
        isRunning = false;
    }

    /// <summary>
    /// Joins the fixed-step list, so Update never touches this timer.
    /// </summary>
    public void Start()
    {
        m_curLoopCount = m_loopCount;
        m_curTime = m_interval;
        isRunning = true;
        TimerManager.AddFixedUpdateTimer(this);
    }

    public void Stop()
    {
        isRunning = false;
    }

    public void Pause()
    {
        isPausing = true;
    }

    public void Resume()
    {
        isPausing = false;
    }

}

/// <summary>
/// 不受TimeScale影响的timer
/// </summary>
public class UnScaleTimer
{
	public bool isRunning;
	/// <summary>
	/// 是否停止计算时间
	/// </summary>
	public bool isPausing;
	/// <summary>
	/// 每次回调的方法
	/// </summary>
	public Action m_callbackAction;
	/// <summary>
	/// 完成后的回调方法
	/// </summary>
	public Action m_finishCallBackAction;
	/// <summary>
	/// 当前循环次数
	/// </summary>
	public int m_curLoopCount;
	/// <summary>
	/// 循环总次数
	/// </summary>
	public int m_loopCount;
	/// <summary>
	/// 循环次数
	/// </summary>
	private int loopCount;
	/// <summary>
	/// 间隔时间
	/// </summary>
	public float m_interval;
	/// <summary>
	/// 当前时间
	/// </summary>
	public float m_curTime;

	public UnScaleTimer(float interval, int loopCount, Action callback, Action finishCallback = null)
	{
		m_interval = interval;
		m_loopCount = loopCount;
		this.loopCount = loopCount;
		m_callbackAction = callback;
		m_finishCallBackAction = finishCallback;
		isRunning = false;
	}
	
	/// <summary>
	/// Joins the unscaled list and keeps counting while the game is paused through timeScale.
	/// </summary>
	public void Start()
	{
		m_curLoopCount = m_loopCount;
		m_curTime = m_interval;
		isRunning = true;
		TimerManager.AddUnScaleTimer(this);
	}
	
	public void Stop()
	{
		isRunning = false;
	}
	
	public void Pause()
	{
		isPausing = true;
	}
	
	public void Resume()
	{
		isPausing = false;
	}
	
}
