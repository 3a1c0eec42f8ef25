// Stand-in for the Rewired input plug-in (Rewired.Controller): an input device made of elements
// (buttons and axes) identified by element ids. Nothing reads real hardware here: the start program
// or a test sets the elements with SetButton/SetAxis, and the stand-in reads them once per engine
// frame (see ReInput), so "pressed this frame" means changed since the frame before.
using System;
using System.Collections.Generic;

namespace Rewired
{
    internal sealed class ControllerElement
    {
        public readonly int id;
        public readonly string name;
        public readonly string keyName;
        public readonly ControllerElementType type;
        /// <summary>Set by the press API; read into current at the next frame.</summary>
        public float raw;
        public float current;
        public float previous;

        public ControllerElement(int id, string name, ControllerElementType type, string keyName = null)
        {
            this.id = id;
            this.name = name;
            this.type = type;
            this.keyName = keyName;
        }
    }

    public abstract class Controller
    {
        /// <summary>A button counts as pressed, and an axis as pushed, from this value on.</summary>
        internal const float PressThreshold = 0.5f;

        internal readonly List<ControllerElement> elements = new List<ControllerElement>();
        readonly Dictionary<int, ControllerElement> _elementsById = new Dictionary<int, ControllerElement>();

        public int id { get; }
        public string name { get; }
        public string hardwareName { get; }
        public Guid hardwareTypeGuid { get; }
        public ControllerType type { get; }
        public bool isConnected { get; internal set; }

        internal Controller(int id, string name, string hardwareName, Guid hardwareTypeGuid, ControllerType type)
        {
            this.id = id;
            this.name = name;
            this.hardwareName = hardwareName;
            this.hardwareTypeGuid = hardwareTypeGuid;
            this.type = type;
            isConnected = true;
        }

        internal void AddElement(ControllerElement element)
        {
            elements.Add(element);
            _elementsById.Add(element.id, element);
        }

        internal ControllerElement GetElement(int elementId)
        {
            ControllerElement element;
            _elementsById.TryGetValue(elementId, out element);
            return element;
        }

        ControllerElement RequireElement(int elementId)
        {
            ControllerElement element = GetElement(elementId);
            if (element == null)
                throw new ArgumentException(name + " has no element with id " + elementId, nameof(elementId));
            return element;
        }

        /// <summary>Press API for the start program and tests: holds a button (or an axis at 1) down or lets it go.</summary>
        public void SetButton(int elementId, bool pressed)
        {
            ControllerElement element = RequireElement(elementId);
            element.raw = pressed ? 1f : 0f;
            OnElementSet(element);
        }

        /// <summary>Press API for the start program and tests: sets an axis (sticks -1..1, triggers 0..1).</summary>
        public void SetAxis(int elementId, float value)
        {
            ControllerElement element = RequireElement(elementId);
            element.raw = Math.Max(-1f, Math.Min(1f, value));
            OnElementSet(element);
        }

        /// <summary>Press API for the start program and tests: lets every element go.</summary>
        public void ReleaseAll()
        {
            for (int i = 0; i < elements.Count; i++)
            {
                if (elements[i].raw != 0f)
                {
                    elements[i].raw = 0f;
                    OnElementSet(elements[i]);
                }
            }
        }

        internal virtual void OnElementSet(ControllerElement element)
        {
        }

        internal void Snapshot()
        {
            for (int i = 0; i < elements.Count; i++)
            {
                ControllerElement element = elements[i];
                element.previous = element.current;
                element.current = isConnected ? element.raw : 0f;
            }
        }

        internal static bool IsActive(float value)
        {
            return Math.Abs(value) >= PressThreshold;
        }

        /// <summary>Any button held (downThisFrame false) or pressed this frame (true).</summary>
        internal bool AnyButton(bool downThisFrame)
        {
            ReInput.Sync();
            for (int i = 0; i < elements.Count; i++)
            {
                ControllerElement element = elements[i];
                if (element.type != ControllerElementType.Button || !IsActive(element.current))
                    continue;
                if (!downThisFrame || !IsActive(element.previous))
                    return true;
            }
            return false;
        }

        /// <summary>The first element that became active this frame, or null.</summary>
        internal ControllerElement FirstActivatedElement()
        {
            for (int i = 0; i < elements.Count; i++)
            {
                ControllerElement element = elements[i];
                if (IsActive(element.current) && !IsActive(element.previous))
                    return element;
            }
            return null;
        }

        public override string ToString()
        {
            return name;
        }
    }
}
