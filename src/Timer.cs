/*
 * Measures progress through a time interval, using scaled game time or, if realTime is set,
 * unscaled real time; Percent clamps elapsed time divided by the interval to 0..1.
 */
using UnityEngine;

public class Timer{
	private float startTime;
	private float interval;
	private float percentDone;
	private bool stopped;
	private bool realTime;
	
	public Timer(float interval, bool realTime = false) {
		this.realTime = realTime;
		this.interval = interval;
		this.startTime = this.GetTime();
		this.stopped = false;
	}
	
	/// <summary>
	/// Returns true only once, on the first call where progress reaches 1; later calls, and any
	/// after Stop, return false until Restart.
	/// </summary>
	public bool IsFinished() {
		if (!this.stopped) {
			if (this.Percent() >= 1) {
				this.stopped = true;
				return true;
			} else {
				return false;
			}
		}
		return false;
	}
	
	public float Percent() {
		this.percentDone = Mathf.Clamp01((this.GetTime() - this.startTime)/this.interval);
		return percentDone;
	}

	private float GetTime() {
		return (this.realTime) ? Time.realtimeSinceStartup : Time.time;
	}
	
	public void Restart () {
		this.stopped = false;
		this.startTime = this.GetTime();
	}
	
	public void Stop () {
		this.stopped = true;
	}
}
