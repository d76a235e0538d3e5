namespace Spine {
	/// <summary>
	/// Implementations must accept a lastTime of -1 and a null events list, as the contract above
	/// allows.
	/// </summary>
	public interface Timeline {
		/** Applies this timeline to the skeleton.
		 * @param skeleton The skeleton the timeline is being applied to. This provides access to the bones, slots, and other
		 * skeleton components the timeline may change.
		 * @param lastTime The last time in seconds this timeline was applied. Timelines such as Trigger only fire when the new time
		 * passes over the event keyframe. Set to -1 to ensure triggers fire if the event keyframe is before the time.
		 * @param time The time in seconds the skeleton is being posed for. Most timelines find the frame before and the frame after
		 * this time and interpolate between the frame values. Set to the same value as <code>lastTime</code> may be useful in some
		 * scenarios.
		 * @param events If any events are fired, they are added to this list. Can be null to ignore fired events or if the timeline
		 * does not fire events.
		 * @param alpha 0 keeps the skeleton's current pose. 1 uses the specified time. Between 0 and 1, the pose is a mix between
		 * these poses. */
		void Apply (Skeleton skeleton, float lastTime, float time, ExposedList<Event> events, float alpha);
	}
}
