/*
 * Needs one triple kill by default. Triple and mega kill events go through the same handler, which
 * plays a sound, adds one and completes the objective at the target. The count is restored from
 * and saved to the base store value, and the listeners are removed on completion, failure or
 * Destroy.
 */
using UnityEngine;

public class TripleKillRabbitsObjective : Objective 
{
	public int Current = 0;	
	public int AmountToAchieve = 1;

	public TripleKillRabbitsObjective(string Name) : base(Name)
	{
	}	

	public override void Update() 
	{
		Score = Current + " / " + AmountToAchieve;

		base.Update();
	}

	public override void Reset()
	{
		base.Reset ();

		Current = 0;
	}

	public override void LoadValue()
	{
		base.LoadValue ();
		Current = StoreValue;
	}

	public override void Failed()
	{
		base.Failed();
		Events.instance.RemoveListener<RabbitTripleKillEvent>(OnEvent);
		Events.instance.RemoveListener<RabbitMegaKillEvent>(OnMegaEvent);
	}

	public override void SaveValue()
	{
		StoreValue = Current;
		base.SaveValue ();
	}

	public override void StartObjective()
	{
		base.StartObjective();
		Events.instance.AddListener<RabbitTripleKillEvent>(OnEvent);
		Events.instance.AddListener<RabbitMegaKillEvent>(OnMegaEvent);
	}
	
	public override void Destroy()
	{
		Events.instance.RemoveListener<RabbitTripleKillEvent>(OnEvent);
		Events.instance.RemoveListener<RabbitMegaKillEvent>(OnMegaEvent);
	}
	
	public override void Completed()
	{
		base.Completed ();
		Events.instance.RemoveListener<RabbitTripleKillEvent>(OnEvent);
		Events.instance.RemoveListener<RabbitMegaKillEvent>(OnMegaEvent);

	}

	private void OnMegaEvent(RabbitMegaKillEvent e)
	{
		// A mega kill counts as a triple kill. The handler never reads its argument, so null is
		// passed.
		OnEvent(null);
	}
	
	private void OnEvent(RabbitTripleKillEvent e)
	{
		AudioController.Play("Menu_Select");
		Current++;
		
		if (Current >= AmountToAchieve)
		{
			Completed();
		}
	}
}
