/*
 * Defines a fixed set of named timers, each pairing a string id used as the save key with a
 * duration in DateTime ticks. Values enumerates every instance so that ids can be matched back to
 * timers.
 */
using System;
using System.Collections.Generic;

public class Timer
{
	/// <summary>
	/// DateTime.MinValue has zero ticks, so AddSeconds(1).Ticks is 10,000,000 ticks, one second;
	/// the other durations are built the same way.
	/// </summary>
	public static readonly Timer ONE_SECOND = new Timer("ONE_SECOND", DateTime.MinValue.AddSeconds(1).Ticks);
	
	public static readonly Timer IN_GAME_CONTINUE_DIALOG = new Timer("IN_GAME_CONTINUE_DIALOG", DateTime.MinValue.AddSeconds(10).Ticks);

	public static readonly Timer IN_GAME_CONTINUE_COOLDOWN = new Timer("IN_GAME_CONTINUE_COOLDOWN", DateTime.MinValue.AddMinutes(10).Ticks);
	
	public static readonly Timer STORE_COIN_REWARD_COOLDOWN = new Timer("STORE_COIN_REWARD_COOLDOWN", DateTime.MinValue.AddMinutes(30).Ticks);
	
	public static readonly Timer COIN_DOUBLER_AD_COOLDOWN = new Timer("COIN_DOUBLER_AD_COOLDOWN", DateTime.MinValue.AddHours(1).Ticks);

	public static readonly Timer COIN_DOUBLER_AD = new Timer("COIN_DOUBLER_AD", DateTime.MinValue.AddMinutes(10).Ticks);

	public static readonly Timer FREE_GIFT_COOLDOWN = new Timer("FREE_GIFT_COOLDOWN", DateTime.MinValue.AddHours(2).Ticks);

	public static readonly Timer MISSION_REROLL_COOLDOWN = new Timer("MISSION_REROLL_COOLDOWN", DateTime.MinValue.AddHours(1).Ticks);

    /// <summary>
    /// Sentinel with zero duration that lookups return for an unknown id.
    /// </summary>
    public static readonly Timer UNDEFINED = new Timer("UNDEFINED", 0);
	
	
	public static IEnumerable<Timer> Values
	{
		get
		{
			// Every new timer must be yielded here, or lookups by id will not find it.
			yield return UNDEFINED;
			yield return COIN_DOUBLER_AD;
			yield return COIN_DOUBLER_AD_COOLDOWN;
			yield return STORE_COIN_REWARD_COOLDOWN;
			yield return IN_GAME_CONTINUE_COOLDOWN;
			yield return FREE_GIFT_COOLDOWN;
			yield return IN_GAME_CONTINUE_DIALOG;
			yield return MISSION_REROLL_COOLDOWN;
			yield return ONE_SECOND;
		}
	}
	
	/// <summary>
	/// Private, so the static instances are the only timers and callers can compare them by
	/// reference.
	/// </summary>
	private Timer(String id, long duration)
	{
		Id = id;
		Duration = duration;
	}

	public String Id { get; private set; }

	/// <summary>
	/// The duration of this timer
	/// </summary>
	/// <remarks>Though originally meant to be used as Ticks, the duration can be anything that can be added to the current time in DateTime format</remarks>
	public long Duration { get; private set; }
}
