/*
 * Pairs a mission event type with an optional property dictionary, both fixed once constructed.
 */
using System;

public class MissionEvent {

	/// <summary>
	/// Leaves Properties null, so readers must null-check before key lookups.
	/// </summary>
	public MissionEvent(MissionEventType type) {
		Type = type;
	}

	public MissionEvent(MissionEventType type, System.Collections.Generic.Dictionary<string, object> properties) {
		Type = type;
		Properties = properties;
	}

	public MissionEventType Type { get; private set; }
	public System.Collections.Generic.Dictionary<string, object> Properties { get; private set; }
}
