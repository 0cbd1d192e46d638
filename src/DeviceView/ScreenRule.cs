using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace ModelBuilder.DeviceView
{
    /// <summary>
    /// A rule that beeps or hides a screen element when a program variable meets a condition.
    /// </summary>
    [Serializable]
    public class ScreenRule : ScreenElement
    {
        public enum ScreenRuleConditionType { GreaterThan, LessThan, DoesNotEqual, Equals };

        public enum ScreenRuleActionType { Beep, HideScreenElement };

        [Serializable]
        public class BeepAction
        {
            public int NumberOfBeeps { get; set; } = 1;
            public int BeepDuration { get; set; } = 1;
        }

        [Serializable]
        public class HideScreenElementAction
        {
            /// <summary>
            /// Name of the element to hide; none chosen leaves the rule out.
            /// </summary>
            public string ElementToHide { get; set; } = null;
        }

        private ScreenRuleActionType action = ScreenRuleActionType.Beep;

        public ProgramVariableLabel.ProgramVariableType Variable { get; set; } = ProgramVariableLabel.ProgramVariableType.Prediction1;
        public ScreenRuleConditionType Condition { get; set; } = ScreenRuleConditionType.GreaterThan;
        public string Value { get; set; } = "0";

        /// <summary>
        /// Choosing an action gives ActionDetails of the matching class.
        /// </summary>
        public ScreenRuleActionType Action
        {
            get { return action; }
            set
            {
                action = value;
                if (action == ScreenRuleActionType.Beep && !(ActionDetails is BeepAction))
                    ActionDetails = new BeepAction();
                else if (action == ScreenRuleActionType.HideScreenElement && !(ActionDetails is HideScreenElementAction))
                    ActionDetails = new HideScreenElementAction();
            }
        }

        [TypeConverter(typeof(ExpandableObjectConverter))]
        [XmlElement(typeof(BeepAction)), XmlElement(typeof(HideScreenElementAction))]
        public object ActionDetails { get; set; } = new BeepAction();
    }
}
