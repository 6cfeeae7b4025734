/*
 * A lazily created singleton that advances registered IAnimatable objects every frame with Unity's
 * frame delta, walking three lists in fixed order: PREVIOUS, then NOW, then POST. Add, Remove,
 * Contains and Count pick the list by type, NOW by default. It also keeps a server time value,
 * loaded from ServerModel through TimeManager whenever it is unset and then raised by 1000 for
 * each second of frames.
 */
using UnityEngine;
using System.Collections.Generic;

namespace AldeLia
{
	public class MonoJuggler : MonoBehaviour
	{
		public enum EUpdateType{
			PREVIOUS	= 0,
			NOW			= 1,
			POST		= 2
		}

		/// <summary>
		/// Set by the it getter; Exist checks it without creating the object.
		/// </summary>
		private static MonoJuggler _instance;

		private List<IAnimatable> _objects 	 = new List<IAnimatable>();
		private List<IAnimatable> _prevObjects = new List<IAnimatable>();
		private List<IAnimatable> _postObjects = new List<IAnimatable>();

		private float _elapsedTime = 0;

		/// <summary>
		/// Negative means not yet loaded; the getter loads it and ResetSteadyServerTime sets it
		/// back to -1 so the next read loads again.
		/// </summary>
		private double _steadyServerTime = -1;
		public double steadyServerTime {
			get {
				if(_steadyServerTime < 0) {
					_steadyServerTime = TimeManager.GetUnixTimeStamp(ServerModel.Instance.serverTime);
				}
				return _steadyServerTime;
			}
		}
		//------------------------------------------------------------------------------
		public static bool Exist(){
			return _instance != null;
		}

		//------------------------------------------------------------------------------
		public static MonoJuggler it{
			get{
				if(_instance == null) {
					_instance = SYTARACommon.CreateSingleton<MonoJuggler>("(Singleton)MonoJuggler");
				}

				return _instance;
			}
		}

		//------------------------------------------------------------------------------
		private static MonoJuggler CreateInstance() {
			GameObject goInstance = new GameObject();
			goInstance.name = "MonoJuggler";

			return goInstance.AddComponent<MonoJuggler>();
		}

		//------------------------------------------------------------------------------
		public void Initialize() {
		}

		//------------------------------------------------------------------------------
		public void Add(object inObject, EUpdateType type = EUpdateType.NOW) {
			// Non-IAnimatable objects are ignored. A list holds an object once, but one object may
			// sit in several lists and is then advanced once per list each frame.
			if(inObject is IAnimatable)
			{
				switch(type)
				{
					case EUpdateType.PREVIOUS:
					if(!_prevObjects.Contains(inObject as IAnimatable)) {
						_prevObjects.Add(inObject as IAnimatable);
					}
					
					break;

					case EUpdateType.NOW:
						if(!_objects.Contains(inObject as IAnimatable)) {
							_objects.Add(inObject as IAnimatable);
						}
					break;

					case EUpdateType.POST:
					if(!_postObjects.Contains(inObject as IAnimatable)) {
						_postObjects.Add(inObject as IAnimatable);
					}
					break;
				}
			}
		}

		//------------------------------------------------------------------------------
		public void Remove(object inObject, EUpdateType type = EUpdateType.NOW) {
			// Only the named list is touched, so removing with a different type than was used to
			// add leaves the object running.
			if(inObject is IAnimatable)
			{
				switch(type)
				{
				case EUpdateType.PREVIOUS:
					_prevObjects.Remove(inObject as IAnimatable);
					break;
					
				case EUpdateType.NOW:
					_objects.Remove(inObject as IAnimatable);
					break;
					
				case EUpdateType.POST:
					_postObjects.Remove(inObject as IAnimatable);
					break;
				}
			}
		}

		public bool Contains(object inObject, EUpdateType type = EUpdateType.NOW) {
			if(inObject is IAnimatable)
			{
				switch(type)
				{
				case EUpdateType.PREVIOUS:
					return _prevObjects.Contains(inObject as IAnimatable);

				case EUpdateType.NOW:
					return _objects.Contains(inObject as IAnimatable);
					
				case EUpdateType.POST:
					return _postObjects.Contains(inObject as IAnimatable);
				}
			}
			return false;
		}
		//------------------------------------------------------------------------------
		public int Count(EUpdateType type = EUpdateType.NOW) {
			switch(type)
			{
				case EUpdateType.PREVIOUS:
					return _prevObjects.Count;
					
				case EUpdateType.NOW:
					return _objects.Count;
					
				case EUpdateType.POST:
					return _postObjects.Count;
			}

			return 0;
		}

		//------------------------------------------------------------------------------
		public void ResetSteadyServerTime() {
			_steadyServerTime = -1;
		}

		//------------------------------------------------------------------------------
		void Update() {
			float deltaTime = Time.deltaTime;

			_elapsedTime += deltaTime;

			// Once elapsed time reaches a second, 1000 is added and elapsed time goes to 0,
			// dropping the remainder; e.g. frames summing 1.03 s add 1000 and lose 0.03 s. Elapsed
			// time also grows while the value is unset, so the first frame after a load can add
			// 1000 at once.
			if(_steadyServerTime > 0 && _elapsedTime >= 1 ) {
				_steadyServerTime += 1000;
				_elapsedTime = 0;
			}

			// Count is read on each pass: an object added during AdvanceTime to the list being
			// walked runs this frame, while removing an earlier entry shifts the next one below
			// the index so it waits a frame.
			for(int o = 0; o < _prevObjects.Count; o++){
				_prevObjects[o].AdvanceTime(deltaTime);
			}
			
			for(int o = 0; o < _objects.Count; o++){
				_objects[o].AdvanceTime(deltaTime);
			}
			
			for(int o = 0; o < _postObjects.Count; o++){
				_postObjects[o].AdvanceTime(deltaTime);
			}
		}
	}
}
