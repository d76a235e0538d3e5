// Stand-in of the Spine runtime (Spine, Spine.Unity) for running the game outside Unity: not the real
// runtime. A skeleton's data (its animations, their length and events) is art, so the host gives it.
// SkeletonAnimation keeps the animation and attachments that were set; its AnimationState raises
// Start at once, each Event at its time and Complete after the animation's length (every loop).
using System.Collections.Generic;
using UnityEngine;

namespace Spine {
	public class ExposedList<T> : List<T> { }
	public class AtlasPage { public string name; }

	public class EventData {
		public string Name;
		public float Time;
		public EventData (string name, float time) { Name = name; Time = time; }
	}

	public class Event {
		public EventData Data;
		public Event (EventData data) { Data = data; }
		public override string ToString () { return Data.Name; }
	}

	public class Animation {
		public string Name;
		public float Duration;
		public List<EventData> Events = new List<EventData>();
		public Animation (string name, float duration, params EventData[] events) { Name = name; Duration = duration; Events.AddRange(events); }
	}

	public class SkeletonData {
		public List<Animation> Animations = new List<Animation>();
		public Animation FindAnimation (string name) { return Animations.Find(a => a.Name == name); }
	}

	public class Skeleton {
		public SkeletonData Data = new SkeletonData();
		public Dictionary<string, string> Attachments = new Dictionary<string, string>();
		public void SetAttachment (string slotName, string attachmentName) { Attachments[slotName] = attachmentName; }
	}

	public class TrackEntry {
		public Animation Animation;
		public bool Loop;
		public float Time;
		public bool Done;
		public override string ToString () { return Animation == null ? "<none>" : Animation.Name; }
	}

	public class AnimationState {
		public delegate void TrackEntryDelegate (TrackEntry trackEntry);
		public delegate void TrackEntryEventDelegate (TrackEntry trackEntry, Event e);
		public event TrackEntryDelegate Start, Complete;
		public event TrackEntryEventDelegate Event;
		readonly Skeleton skeleton;
		TrackEntry current;
		public AnimationState (Skeleton skeleton) { this.skeleton = skeleton; }

		/// <summary>An animation the data doesn't hold plays for no time (start and complete at the next update).</summary>
		public TrackEntry SetAnimation (int trackIndex, string animationName, bool loop) {
			Animation animation = skeleton.Data.FindAnimation(animationName) ?? new Animation(animationName, 0f);
			current = new TrackEntry { Animation = animation, Loop = loop, Time = -1f };
			return current;
		}

		/// <summary>Moves the current animation on by delta seconds and raises its callbacks.</summary>
		public void Update (float delta) {
			TrackEntry entry = current;
			if (entry == null || entry.Done) return;
			if (entry.Time < 0f) { entry.Time = 0f; if (Start != null) Start(entry); if (current != entry) return; }
			float duration = entry.Animation.Duration, last = entry.Time;
			entry.Time += delta;
			while (true) {
				float loopEnd = System.Math.Min(entry.Time, duration);
				foreach (EventData data in entry.Animation.Events.ToArray())
					if (data.Time >= last && (data.Time < loopEnd || loopEnd >= duration && data.Time <= duration)) {
						if (Event != null) Event(entry, new Event(data));
						if (current != entry) return;
					}
				if (entry.Time < duration) return;
				if (Complete != null) Complete(entry);
				if (current != entry) return;
				if (!entry.Loop || duration <= 0f) { entry.Done = !entry.Loop; return; }
				entry.Time -= duration; last = 0f;
			}
		}
	}
}

namespace Spine.Unity {
	public class SkeletonRenderer : MonoBehaviour {
		public Skeleton skeleton = new Skeleton();
	}

	public class SkeletonAnimation : SkeletonRenderer {
		Spine.AnimationState _state;
		public Spine.AnimationState state { get { return _state ?? (_state = new Spine.AnimationState(skeleton)); } }
		void Update () { state.Update(Time.deltaTime); }
	}

	public class SkeletonUtilityBone : MonoBehaviour { public string boneName; }
}
