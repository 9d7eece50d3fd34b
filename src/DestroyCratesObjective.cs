/*
 * Counts ammo crate destructions toward a target of three. Starting the objective subscribes to
 * crate-destroyed events and spawns crates. Each event plays a sound and adds one, and reaching
 * the target completes the objective, which removes the listener. Update rebuilds the "current /
 * target" score text before the base timer check.
 */
using UnityEngine;

public class DestroyCratesObjective : Objective 
{
	public int Current = 0;
	public int AmountToAchieve = 3;

	public DestroyCratesObjective(string Name) : base(Name)
	{
	}

	public override void Reset()
	{
		base.Reset ();
		Current=0;
	}

	public override void Update() 
	{
		Score = Current + " / " + AmountToAchieve;

		base.Update();
	}

	public override void StartObjective()
	{
		base.StartObjective();
		Events.instance.AddListener<AmmoCrate.CrateDestroyedEvent>(OnEvent);
		// The spawn count is a fixed 3 and is not read from AmountToAchieve, so changing one
		// leaves the other as it is.
		LevelGenerator.Instance.SpawnCrates(3);
	}

	public override void Destroy()
	{
		Events.instance.RemoveListener<AmmoCrate.CrateDestroyedEvent>(OnEvent);
	}

	public override void Completed()
	{
		base.Completed ();
		Events.instance.RemoveListener<AmmoCrate.CrateDestroyedEvent>(OnEvent);
	}

	public override void Failed()
	{
		base.Failed();
		Events.instance.RemoveListener<AmmoCrate.CrateDestroyedEvent>(OnEvent);
	}

	private void OnEvent(AmmoCrate.CrateDestroyedEvent e)
	{
		AudioController.Play("Menu_Select");
		Current++;
		
		if (Current >= AmountToAchieve)
		{
			Completed();
		}
	}
}
