/*
 * Counts rabbit scares toward a target of three but fails as soon as any rabbit is killed.
 * Reaching the target only sets hasCompleted. Update then waits 0.2 seconds before calling
 * Completed, which removes both listeners. The count is saved and restored through the base store
 * value.
 */
using UnityEngine;

public class ScareRabbitsObjective : Objective 
{
	public int Current = 0;	
	private bool hasCompleted;
	private float completetimer;
	public int AmountToAchieve = 3;

	public ScareRabbitsObjective(string Name) : base(Name)
	{
	}
	
	public override void Update() 
	{
		if (hasCompleted)
		{
			// Completed is called again on every frame after the delay, and the base guard raises
			// the complete event only the first time.
			completetimer += Time.deltaTime;
			if (completetimer > 0.2f)
			{
				Completed();
			}
		}

		Score = Current + " / " + AmountToAchieve;

		base.Update();
	}
	
	public override void StartObjective()
	{
		base.StartObjective();
		Events.instance.AddListener<RabbitScaredEvent>(OnScared);
		Events.instance.AddListener<RabbitKilledEvent>(OnKilled);
	}

	public override void Destroy()
	{
		Events.instance.RemoveListener<RabbitScaredEvent>(OnScared);
		Events.instance.RemoveListener<RabbitKilledEvent>(OnKilled);
	}
	
	public override void Reset()
	{
		base.Reset ();

		Current = 0;
		hasCompleted = false;
		completetimer = 0;
	}

	public override void LoadValue()
	{
		base.LoadValue ();
		Current = StoreValue;
	}
	
	public override void SaveValue()
	{
		StoreValue = Current;
		base.SaveValue ();
	}

	public override void Completed()
	{
		base.Completed ();
		hasCompleted = true;
		Events.instance.RemoveListener<RabbitScaredEvent>(OnScared);
		Events.instance.RemoveListener<RabbitKilledEvent>(OnKilled);
	}
	
	public override void Failed()
	{
		base.Failed();
		// Clearing the flag stops a pending delayed completion once the objective has failed.
		hasCompleted = false;
		Events.instance.RemoveListener<RabbitScaredEvent>(OnScared);
		Events.instance.RemoveListener<RabbitKilledEvent>(OnKilled);
	}

	private void OnKilled(RabbitKilledEvent e)
	{
		Failed();
	}
	
	private void OnScared(RabbitScaredEvent e)
	{
		Current++;

		if (Current >= AmountToAchieve && !hasCompleted)
		{		
			hasCompleted = true;
		}
	}

}
