// Stand-in for the Rewired input plug-in (Rewired.InputMapper): rebinding. Start listens on the
// controller of the given map; the next element that becomes active (in a later frame than Start, as
// read by the InputManager's per-frame update) is bound to the action in that map, replacing
// actionElementMapToReplace. Bindings of the same element in the controller's other maps of the same
// category are conflicts: ConflictFoundEvent asks Replace (they are removed) or Cancel. Bindings of
// actions the player may not rebind are protected and cannot be replaced. options.timeout (unscaled
// seconds, 0 = none) ends a listen that got no input.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Rewired
{
    public sealed class InputMapper
    {
        public enum ConflictResponse
        {
            Cancel,
            Replace
        }

        enum State
        {
            Idle,
            Listening,
            WaitingForConflictResponse
        }

        State _state;
        Context _context;
        int _startFrame;
        float _startTime;
        int _attempt;

        public Options options { get; set; } = new Options();

        public event Action<InputMappedEventData> InputMappedEvent;
        public event Action<StoppedEventData> StoppedEvent;
        public event Action<TimedOutEventData> TimedOutEvent;
        public event Action<ConflictFoundEventData> ConflictFoundEvent;

        public bool Start(Context context)
        {
            if (context == null || context.controllerMap == null || context.controllerMap.controller == null
                || !context.controllerMap.controller.isConnected)
                return false;
            if (_state != State.Idle)
                Stop();
            _context = context;
            _state = State.Listening;
            _startFrame = Time.frameCount;
            _startTime = Time.unscaledTime;
            _attempt++;
            ReInput.AddListening(this);
            return true;
        }

        public void Stop()
        {
            if (_state == State.Idle)
                return;
            _state = State.Idle;
            _attempt++;
            ReInput.RemoveListening(this);
            StoppedEvent?.Invoke(new StoppedEventData(this));
        }

        public void RemoveAllEventListeners()
        {
            InputMappedEvent = null;
            StoppedEvent = null;
            TimedOutEvent = null;
            ConflictFoundEvent = null;
        }

        internal void OnControllerRemoved(Controller controller)
        {
            if (_state != State.Idle && _context.controllerMap.controller == controller)
                Stop();
        }

        /// <summary>Called once per frame while listening.</summary>
        internal void Poll()
        {
            if (_state != State.Listening || Time.frameCount == _startFrame)
                return;

            ControllerElement element = _context.controllerMap.controller.FirstActivatedElement();
            if (element == null)
            {
                if (options.timeout > 0f && Time.unscaledTime - _startTime >= options.timeout)
                {
                    TimedOutEvent?.Invoke(new TimedOutEventData(this));
                    Stop();
                }
                return;
            }

            Pole pole = _context.actionRange == AxisRange.Negative ? Pole.Negative : Pole.Positive;
            // An axis binds the half it was pushed to (triggers only have the positive one).
            AxisRange elementRange = AxisRange.Full;
            if (element.type == ControllerElementType.Axis)
                elementRange = element.current >= 0f ? AxisRange.Positive : AxisRange.Negative;
            ActionElementMap candidate = new ActionElementMap(_context.actionId, element, elementRange, pole);

            List<ElementAssignmentConflictInfo> conflicts = FindConflicts(candidate);
            if (conflicts.Count == 0)
            {
                Apply(candidate, conflicts);
                return;
            }

            bool isProtected = conflicts.Exists(c => !c.action.userAssignable);
            // Protected conflicts first, so the first one names what blocks the binding.
            conflicts.Sort((a, b) => a.action.userAssignable.CompareTo(b.action.userAssignable));
            _state = State.WaitingForConflictResponse;
            int attempt = _attempt;
            Action<ConflictResponse> respond = response =>
            {
                if (_state != State.WaitingForConflictResponse || _attempt != attempt)
                    return;
                if (response == ConflictResponse.Replace && !isProtected)
                    Apply(candidate, conflicts);
                else
                    Stop();
            };

            if (ConflictFoundEvent == null)
                respond(ConflictResponse.Replace);
            else
                ConflictFoundEvent(new ConflictFoundEventData(this, conflicts, isProtected, respond));
        }

        List<ElementAssignmentConflictInfo> FindConflicts(ActionElementMap candidate)
        {
            List<ElementAssignmentConflictInfo> conflicts = new List<ElementAssignmentConflictInfo>();
            ControllerMap target = _context.controllerMap;
            foreach (ControllerMap map in OtherMapsToCheck(target))
            {
                foreach (ActionElementMap existing in map.elementMaps)
                {
                    if (existing == _context.actionElementMapToReplace || !existing.Overlaps(candidate))
                        continue;
                    if (map == target && existing.actionId == candidate.actionId && existing.axisContribution == candidate.axisContribution)
                        continue;
                    conflicts.Add(new ElementAssignmentConflictInfo(existing, Actions.Get(existing.actionId)));
                }
            }
            return conflicts;
        }

        static IEnumerable<ControllerMap> OtherMapsToCheck(ControllerMap target)
        {
            List<ControllerMap> maps = new List<ControllerMap> { target };
            foreach (Player player in ReInput.AllPlayers)
            {
                foreach (ControllerMap map in player.controllers.maps.all)
                {
                    if (map != target && map.controller == target.controller && map.categoryId == target.categoryId)
                        maps.Add(map);
                }
            }
            return maps;
        }

        void Apply(ActionElementMap candidate, List<ElementAssignmentConflictInfo> conflicts)
        {
            ControllerMap target = _context.controllerMap;
            foreach (ElementAssignmentConflictInfo conflict in conflicts)
                conflict.controllerMap?.Remove(conflict.elementMap);

            // The same binding already in the map goes, so it is not held twice.
            foreach (ActionElementMap same in target.elementMaps.FindAll(m => m != _context.actionElementMapToReplace
                && m.actionId == candidate.actionId && m.axisContribution == candidate.axisContribution
                && m.elementIdentifierId == candidate.elementIdentifierId))
                target.Remove(same);

            int index = _context.actionElementMapToReplace != null ? target.elementMaps.IndexOf(_context.actionElementMapToReplace) : -1;
            if (index >= 0)
            {
                target.Remove(_context.actionElementMapToReplace);
                target.Insert(index, candidate);
            }
            else
            {
                target.Add(candidate);
            }

            _state = State.Listening;
            InputMappedEvent?.Invoke(new InputMappedEventData(this, candidate));
            Stop();
        }

        /// <summary>Stand-in for Rewired.InputMapper.Context: what to bind, and where.</summary>
        public sealed class Context
        {
            public int actionId { get; set; }
            public AxisRange actionRange { get; set; }
            public ControllerMap controllerMap { get; set; }
            public ActionElementMap actionElementMapToReplace { get; set; }
        }

        /// <summary>Stand-in for Rewired.InputMapper.Options.</summary>
        public sealed class Options
        {
            /// <summary>Seconds of unscaled time without input before listening stops; 0 waits forever.</summary>
            public float timeout { get; set; }
            /// <summary>There is no mouse in the stand-in, so these are only kept.</summary>
            public bool ignoreMouseXAxis { get; set; }
            public bool ignoreMouseYAxis { get; set; }
        }

        public abstract class EventData
        {
            public InputMapper inputMapper { get; }

            internal EventData(InputMapper inputMapper)
            {
                this.inputMapper = inputMapper;
            }
        }

        public sealed class InputMappedEventData : EventData
        {
            public ActionElementMap actionElementMap { get; }

            internal InputMappedEventData(InputMapper inputMapper, ActionElementMap actionElementMap) : base(inputMapper)
            {
                this.actionElementMap = actionElementMap;
            }
        }

        public sealed class StoppedEventData : EventData
        {
            internal StoppedEventData(InputMapper inputMapper) : base(inputMapper)
            {
            }
        }

        public sealed class TimedOutEventData : EventData
        {
            internal TimedOutEventData(InputMapper inputMapper) : base(inputMapper)
            {
            }
        }

        public sealed class ConflictFoundEventData : EventData
        {
            public IList<ElementAssignmentConflictInfo> conflicts { get; }
            /// <summary>True when a conflicting binding belongs to an action the player may not rebind; Replace then cancels.</summary>
            public bool isProtected { get; }
            public Action<ConflictResponse> responseCallback { get; }

            internal ConflictFoundEventData(InputMapper inputMapper, IList<ElementAssignmentConflictInfo> conflicts, bool isProtected, Action<ConflictResponse> responseCallback)
                : base(inputMapper)
            {
                this.conflicts = conflicts;
                this.isProtected = isProtected;
                this.responseCallback = responseCallback;
            }
        }
    }

    /// <summary>Stand-in for Rewired.ElementAssignmentConflictInfo: an existing binding that a new one would clash with.</summary>
    public sealed class ElementAssignmentConflictInfo
    {
        public ActionElementMap elementMap { get; }
        public InputAction action { get; }
        public ControllerMap controllerMap { get; }

        internal ElementAssignmentConflictInfo(ActionElementMap elementMap, InputAction action)
        {
            this.elementMap = elementMap;
            this.action = action;
            controllerMap = elementMap.controllerMap;
        }

        public int actionId
        {
            get { return action.id; }
        }

        public string elementDisplayName
        {
            get { return elementMap.elementIdentifierName; }
        }

        public ControllerType controllerType
        {
            get { return controllerMap.controllerType; }
        }
    }
}
