// Stand-in for the Rewired input plug-in (Rewired.ControllerMap): one player's bindings for one
// controller in one map category and layout, a list of ActionElementMaps. A disabled map feeds no
// actions.
using System;
using System.Collections.Generic;

namespace Rewired
{
    public sealed class ControllerMap
    {
        static int NextId;

        internal readonly List<ActionElementMap> elementMaps = new List<ActionElementMap>();

        public int id { get; }
        public int categoryId { get; }
        public int layoutId { get; }
        public bool enabled { get; set; }
        internal Controller controller { get; }

        internal ControllerMap(Controller controller, int categoryId, int layoutId)
        {
            id = NextId++;
            this.controller = controller;
            this.categoryId = categoryId;
            this.layoutId = layoutId;
            enabled = true;
        }

        public ControllerType controllerType
        {
            get { return controller.type; }
        }

        public int controllerId
        {
            get { return controller.id; }
        }

        /// <summary>The hardware type of the controller the map is for.</summary>
        public Guid hardwareGuid
        {
            get { return controller.hardwareTypeGuid; }
        }

        public IList<ActionElementMap> AllMaps
        {
            get { return elementMaps.AsReadOnly(); }
        }

        public ActionElementMap GetFirstElementMapMatch(Predicate<ActionElementMap> predicate)
        {
            return elementMaps.Find(predicate);
        }

        internal void Add(ActionElementMap map)
        {
            Insert(elementMaps.Count, map);
        }

        internal void Insert(int index, ActionElementMap map)
        {
            map.controllerMap = this;
            elementMaps.Insert(index, map);
        }

        internal bool Remove(ActionElementMap map)
        {
            bool removed = elementMaps.Remove(map);
            if (removed)
                map.controllerMap = null;
            return removed;
        }

        internal void Clear()
        {
            for (int i = 0; i < elementMaps.Count; i++)
                elementMaps[i].controllerMap = null;
            elementMaps.Clear();
        }
    }

    /// <summary>
    /// Stand-in for Rewired.ActionElementMap: ties one element of a controller to one action id.
    /// axisRange is the part of an axis element that is read (Full for buttons); axisContribution is
    /// the sign it gives the action.
    /// </summary>
    public sealed class ActionElementMap
    {
        static int NextId;

        public int id { get; }
        public int actionId { get; }
        public int elementIdentifierId { get; }
        public string elementIdentifierName { get; }
        public ControllerElementType elementType { get; }
        public AxisRange axisRange { get; }
        public Pole axisContribution { get; }
        public ControllerMap controllerMap { get; internal set; }

        internal ActionElementMap(int actionId, ControllerElement element, AxisRange axisRange, Pole axisContribution)
        {
            id = NextId++;
            this.actionId = actionId;
            elementIdentifierId = element.id;
            elementIdentifierName = element.name;
            elementType = element.type;
            this.axisRange = element.type == ControllerElementType.Button ? AxisRange.Full : axisRange;
            this.axisContribution = axisContribution;
        }

        /// <summary>What this binding gives its action for an element value.</summary>
        internal float ValueFor(float elementValue)
        {
            float value;
            if (elementType == ControllerElementType.Button)
                value = Controller.IsActive(elementValue) ? 1f : 0f;
            else if (axisRange == AxisRange.Positive)
                value = Math.Max(elementValue, 0f);
            else if (axisRange == AxisRange.Negative)
                value = Math.Max(-elementValue, 0f);
            else
                value = elementValue;
            return axisContribution == Pole.Negative ? -value : value;
        }

        /// <summary>True when both bindings read the same element and the same part of it.</summary>
        internal bool Overlaps(ActionElementMap other)
        {
            if (elementIdentifierId != other.elementIdentifierId)
                return false;
            return axisRange == AxisRange.Full || other.axisRange == AxisRange.Full || axisRange == other.axisRange;
        }

        public override string ToString()
        {
            return elementIdentifierName + " -> action " + actionId + " (" + axisContribution + ")";
        }
    }
}
