/*
 * Keeps a list of handler delegates per event key and calls them in registration order when that
 * key is dispatched. Keys can be any object; non-strings go through ToString, so an enum member
 * and a string equal to its name share one list. Each handler gets the dispatcher as sender and an
 * optional EventParameters holding a payload array and a flag that skips the remaining handlers.
 * SNSEvent just holds string constants to use as keys.
 */
using System;
using System.Collections.Generic;

namespace AldeLia
{
	public class EventParameters : EventArgs
	{
		public object[] data;
		public bool stopImmediatePropagation;

		public EventParameters(params object[] inData)
		{
			data	= inData;
		}
	}
	public class EventDispatcher
	{
		public delegate void SYTARAEventHandler(object sender, EventParameters args);
		private Dictionary<string, List<SYTARAEventHandler>> _handlers;

		//────────────────────────────────────────────────────────────────────────────────
		public EventDispatcher()
		{
			_handlers = new Dictionary<string, List<SYTARAEventHandler>>();
		}

		//────────────────────────────────────────────────────────────────────────────────
		public void AddEventListener(object inType, SYTARAEventHandler inHandler)
		{
			// A null key fails here, since the is-check is false and ToString is then called on
			// null.
			string type = inType is string ? (string) inType : inType.ToString();
			List<SYTARAEventHandler> handlers = null;

			if(_handlers.ContainsKey(type))
			{
				handlers = _handlers[type];
			}else{
				handlers = new List<SYTARAEventHandler>();  
				_handlers[type] = handlers;
			}

			// A delegate already in the list, by delegate equality (same method and target), is
			// not added a second time.
			if(!handlers.Contains(inHandler))
			{
				handlers.Add(inHandler);
			}
		}

		//────────────────────────────────────────────────────────────────────────────────
		public void RemoveEventListener(object inType, SYTARAEventHandler inHandler)
		{
			string 					type		= inType is string ? (string) inType : inType.ToString();
	
			if(!_handlers.ContainsKey(type)){
				return;
			}

			List<SYTARAEventHandler> 	handlers	= _handlers[type];

			// The emptied list stays in the map, so HasEventListener keeps returning true for this
			// key.
			if(handlers.Contains(inHandler)){
				handlers.Remove(inHandler);
			}
		}

		//────────────────────────────────────────────────────────────────────────────────
        public virtual void RemoveEventListeners()
		{
			foreach (string key in _handlers.Keys) {
				_handlers [key].Clear ();
            }
			_handlers.Clear();
		}

		//────────────────────────────────────────────────────────────────────────────────
		public void DispatchEvent(object inType, EventParameters inEventArgs = null)
		{
			string 					type		= inType is string ? (string) inType : inType.ToString();
		
			if(!_handlers.ContainsKey(type)){
				return;
			}

			// Handlers run from a copy, so ones added or removed during dispatch take effect from
			// the next dispatch on.
			List<SYTARAEventHandler> 	handlers	= new List<SYTARAEventHandler>(_handlers[type]);
			
			for(int h = 0; h < handlers.Count; ++h)
			{
				handlers[h](this, inEventArgs);

				// Without args nothing can stop the loop; the flag is not cleared here, so it
				// stays set on a reused args object.
				if(inEventArgs != null && inEventArgs.stopImmediatePropagation) {
					break;
				}
			}
		}

		//────────────────────────────────────────────────────────────────────────────────
		public bool HasEventListener(object inType)
		{
			string type		= inType is string ? (string) inType : inType.ToString();

			return (_handlers.ContainsKey(type));
		}


	}

	//사용정의
	public class SNSEvent
	{
		public const string COMPLETE 			= "sns_complete";
		public const string LOGIN 				= "sns_login";
		public const string COMPLETED_AGE_AUTH 	= "sns_completed_age_auth";
		public const string LOGOUT 				= "sns_logout";
		public const string UNREGISTERED 		= "sns_unregistered";
		public const string GUEST_LOGIN 		= "sns_guest_login";
		public const string ERROR				= "sns_error";
	}
}
