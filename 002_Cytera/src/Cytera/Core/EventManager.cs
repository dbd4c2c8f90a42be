using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Cytera.Core;

namespace Cytera.Core
{
    /** Responsible to send and receive events between system modules.
     */
    public class EventManager : MonoBehaviour
    {
        // used in the event handler to determine whether or not to stop processing
        public const bool CONTINUE_PROCESSING = false;
        /// <summary>
        /// A handler returning this stops delivery to the handlers sorted after it.
        /// </summary>
        public const bool TERMINATE_PROCESSING = true;

        /// <summary>
        /// Higher values run earlier. Any int cast to Priority is accepted and sorts by its numeric
        /// value.
        /// </summary>
        public enum Priority
        {
            LAST = -9999,
            LOW = -999,
            DEFAULT = 0,
            HIGH = 999,
            FIRST = 9999
        }

        /// <summary>
        /// Each list stays sorted by descending priority after every add and detach.
        /// </summary>
        private Dictionary<Type, ArrayList> _handlerTable = new Dictionary<Type, ArrayList>();	// "subject type" -> "arraylist of HandlerPackage"
        private Queue _eventQueue = new Queue();

        /// <summary>
        /// When set, each Update processes events until the summed frame deltas exceed
        /// QueueProcessTime.
        /// </summary>
        public bool LimitQueueProcesing;
        public float QueueProcessTime;
        public bool Paused;

        public class PrioritySort : IComparer
        {
            // IComparer.Compare implementation
            int IComparer.Compare(object x, object y)
            {
                // Returns 1 whenever x <= y and never 0, so higher priorities come first, e.g. 0,
                // 9999, -9999 sorts to 9999, 0, -9999. Order among equal priorities is not fixed.
                return (x as IPrioritySortable).GetPriority() <= (y as IPrioritySortable).GetPriority() ? 1 : -1;
            }
        }

        public EventManager()
            : base()
        {
            // need to make sure that the object is completely ready before we call much here
        }

        /// <summary>
        /// Keeps the manager, its listeners and its queue alive across scene loads.
        /// </summary>
        void Awake()
        {
            // flag to prevent Destroying signals on .NextScene(...) call.
            DontDestroyOnLoad(this);
        }

        /// <summary>
        /// Adds the listener to  the list of subscribers for an event. SubscriberMethod's signature has to match EventHandlerDelegate
        /// (have a parameter of type EventXXX). SubscriberMethod can be a static method of a class or an 
        /// instance method. In either case, SubscriberMethod will be called. 
        /// Use this function to SubscribeTo any class including MonoBehaviours — there is no performance penalty for using an instance 
        /// method over a static method.
        /// If the event has already exists then just return false with a warning.
        /// </summary>
        /// <returns><c>true</c>, when create event succeed, <c>false</c> otherwise.</returns>
        /// <param name="handler">Event handler.</param>
        /// <param name="priority">Priority.</param>
        public bool AddListener<T>(EventHandlerDelegate<T> handler, EventManager.Priority priority = Priority.DEFAULT) where T : BaseEvent
        {
            Type subjectType = typeof(T);

            // Lists are created on first use and are kept when they become empty, which is why
            // ExistListener checks Count.
            if (_handlerTable.ContainsKey(subjectType) == false)
            {
                _handlerTable.Add(subjectType, new ArrayList());
            }

            ArrayList handlerList = _handlerTable[subjectType];

            // there's already one listener 
            if (FindHandlerInList(handlerList, handler) > -1)
            {
                // A delegate with the same method and target counts as a duplicate whatever the
                // priority, and the first priority is kept.
                GameLog.Log("[Event Manager] Handler: " + handler.GetType().ToString() + " is already in list for event: " + subjectType.Name, "EVENTS");
                return false;
            }

            // create new entry

            handlerList.Add(new HandlerPackage<T>(handler, (int)priority));
            handlerList.Sort(new PrioritySort());

            return true;
        }

        /// <summary>
        /// Detach a specific handler for an event. 
        /// </summary>
        /// <returns><c>true</c>, if listener succeeds to detach, <c>false</c> otherwise.</returns>
        /// <param name="handler">Handler to detach.</param>
        public bool DetachListener<T>(EventHandlerDelegate<T> handler) where T : BaseEvent
        {
            Type subjectType = typeof(T);

            if (_handlerTable.ContainsKey(subjectType) == false)
            {
                return false;
            }

            ArrayList list = _handlerTable[subjectType];

            int index = FindHandlerInList(list, handler);

            if (index == -1)
            {
                return false;
            }

            list.RemoveAt(index);

            // maintain priority even after detaching a listener, this is necessary
            // so we don't pick another equal handler when this one subscribed and then detached.
            list.Sort(new PrioritySort());

            return true;
        }

        public bool ExistListener<T>() where T : BaseEvent
        {
            Type subjectType = typeof(T);
            if (_handlerTable.ContainsKey(subjectType))
            {
                ArrayList list = _handlerTable[subjectType];
                return list.Count > 0;
            }
            return false;
        }
        protected int FindHandlerInList<T>(ArrayList list, EventHandlerDelegate<T> handler) where T : BaseEvent
        {
            for (int i = 0; i < list.Count; ++i)
            {
                // Only AddListener<T> adds to this list, so every entry is a HandlerPackage<T>.
                HandlerPackage<T> pkg = list[i] as HandlerPackage<T>;

                if (pkg.handler == handler)
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Invoke an event that already exists.
        /// The event objects will contain a reference to the subject and therefore
        /// we don't need to extract the subject from the object but we can if we need to.
        ///  </summary>
        /// <param name="evt"> The event to invoke. </param>
        /// <returns>true if the event could be invoked, false otherwise.</returns>
        public bool TriggerEvent(BaseEvent evt)
        {
            Type subjectType = evt.GetType();

            if (_handlerTable.ContainsKey(subjectType) == false)
            {
                GameLog.Log("[Event Manager] Event \"" + subjectType.Name + "\" triggered has no handlers!", "EVENTS");
                return false;
            }

            /* 
             * Created a copy of the Handler list because the invoked delegates might
             * attempt to unregister themselves (or other objects) during the event invocation,
             * which would modify the handler list and cause an exception.
             */
            ArrayList handlerListCopy = _handlerTable[subjectType].Clone() as ArrayList;

            // Iterates over a snapshot: a handler added during dispatch is not called this time,
            // and one detached during dispatch still is.
            foreach (object pkg in handlerListCopy)
            {
                // if the handler returns true (i.e. the handler functions tells us to stop processing)
                // we don't have to process the message with the rest of the delegates
                if (evt.ExecuteHandler(pkg) == true)
                {
                    // Returns true only when a handler stopped processing. It returns false when
                    // all handlers ran or when none exist.
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Trigger an event some time in the future (i.e. when we call Update )
        /// We Queue the event and loop an Update.
        /// </summary>
        /// <returns>true when an event was queued.</returns>
        /// <param name="evt">event to be queued. </param>
        public bool QueueEvent(BaseEvent evt)
        {
            // Queued events are delivered in FIFO order from a later Update.
            _eventQueue.Enqueue(evt);

            return true;
        }

        /// <summary>
        /// Called every frame cycle to free the queue of any remaining events.
        /// </summary>
        public void Update()
        {
            // While paused the queue only grows. TriggerEvent still delivers immediately.
            if (this.Paused)
            {
                return;
            }

            // Counts frame deltas per event, not measured time. With deltaTime 0.016 and
            // QueueProcessTime 0.05, four events run (0, .016, .032, .048 all pass) and the fifth
            // waits.
            float currentTime = 0.0f;
            // Events queued by handlers during this loop are processed in the same loop if the
            // time limit allows.
            while (_eventQueue.Count > 0)
            {
                // check processing time of queue - limit event queue processing to provided time frame
                if (this.LimitQueueProcesing && currentTime > this.QueueProcessTime)
                {
                    return;     // exit and let the processing continue next frame
                }

                // execute the event and remove it from the queue
                BaseEvent evt = _eventQueue.Dequeue() as BaseEvent;
                TriggerEvent(evt);

                if (this.LimitQueueProcesing)
                {
                    // time it takes for each event to process
                    currentTime += Time.deltaTime;
                }
            }
        }

        /// <summary>
        /// Frees the event queues.
        /// </summary>
        public void ClearAll()
        {
            // Also drops all listeners, so existing DependencyManagers stop receiving events.
            _handlerTable.Clear();
            this._eventQueue.Clear();
        }

        void OnApplicationQuit()
        {
            ClearAll();
        }
    }
}
