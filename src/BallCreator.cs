/*
 * Spawns a copy of the ball prefab at a stored position once its DefaulTimer reports done, then
 * links the new ball back to this creator so a kicked ball can queue its own replacement.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BallCreator : MonoBehaviour 
{
	public GameObject ball;
	
	private Dictionary<DefaulTimer, Vector3> _balls = new Dictionary<DefaulTimer, Vector3>();
	
	void Update()
	{
		if (_balls.Count > 0)
		{
			// IsTimerDone spawns the ball as a side effect, so finished timers are collected into
			// a list first and removed afterwards; removing while enumerating the dictionary would
			// throw.
			var ballList = _balls.Where(valuePair => IsTimerDone(valuePair.Key, valuePair.Value)).Select(valuePair => valuePair.Key).ToList();
			
			foreach (var timer in ballList)
			{
				_balls.Remove(timer);
			}
		}
	}
	
	public void CreateBallAfter(Vector3 pos, float time)
	{
		_balls.Add(new DefaulTimer(Time.time, time), pos);
	}
	
	private bool IsTimerDone(DefaulTimer timer, Vector3 pos)
	{
		if (timer != null && timer.isDone(Time.time))
		{
			CreateBall(pos); 
			
			return true;
		}
		else
		{
			return false;
		}
	}
	
	private void CreateBall(Vector3 pos)
	{
		GameObject go = Instantiate(ball, pos, Quaternion.identity);
		if (go != null)
		{
			go.GetComponent<ShootBall>().ballCreator = this;
		}
	}
}
