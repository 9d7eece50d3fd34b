/*
 * Tracks rabbit kills toward a target of ten by listening for rabbit-killed events from
 * StartObjective until Completed, Failed or Destroy removes the listener. The kill count goes
 * through the base store value for saving and is reloaded when the objective starts.
 */
using UnityEngine;

public class KillRabbitsObjective : Objective 
{
	public int CurrentKillCount = 0;
	public int NumberToKill = 10;

	public KillRabbitsObjective(string Name) : base(Name)
	{
	}
	
	
	
	public override void Update() 
	{
		Score = CurrentKillCount + " / " + NumberToKill;

		base.Update();
	}

	public override void StartObjective()
	{
		base.StartObjective();
		Events.instance.AddListener<RabbitKilledEvent>(OnRabbitKilled);
	}

	public override void Reset()
	{
		base.Reset ();

		CurrentKillCount = 0;
	}

	public override void LoadValue()
	{
		base.LoadValue ();
		CurrentKillCount = StoreValue;
	}

	public override void SaveValue()
	{
		StoreValue = CurrentKillCount;
		base.SaveValue ();
	}

	public override void Destroy()
	{
		Events.instance.RemoveListener<RabbitKilledEvent>(OnRabbitKilled);
	}

	public override void Failed()
	{
		// Progress is cleared before the base raises the failed event, so listeners of that event
		// already see a count of zero.
		CurrentKillCount = 0;
		Events.instance.RemoveListener<RabbitKilledEvent>(OnRabbitKilled);
		base.Failed ();
	}

	public override void Completed()
	{
		base.Completed ();
		Events.instance.RemoveListener<RabbitKilledEvent>(OnRabbitKilled);
	}
	
	private void OnRabbitKilled(RabbitKilledEvent e)
	{
		CurrentKillCount++;
		
		if (CurrentKillCount >= NumberToKill)
		{
			Completed();
		}
	}
}
