// Stand-in for CSLA .NET, written from how src/ calls it.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;

namespace Csla.Validation
{
    /// <summary>
    /// A validation rule: returns false and may set <see cref="RuleArgs.Description"/> when broken.
    /// </summary>
    public delegate bool RuleHandler(object target, RuleArgs e);

    /// <summary>
    /// Only PropertyName and Description exist here. CSLA's RuleArgs also carries Severity and
    /// StopProcessing, so here every broken rule counts as an error, and no rule can stop the rules
    /// checked after it.
    /// </summary>
    public class RuleArgs
    {
        private string _propertyName;
        private string _description = string.Empty;

        public RuleArgs(string propertyName)
        {
            _propertyName = propertyName;
        }

        public string PropertyName
        {
            get { return _propertyName; }
        }

        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }
    }

    /// <summary>
    /// Holds only the description. CSLA's BrokenRule also gives the rule name, the property and the
    /// severity.
    /// </summary>
    [Serializable()]
    public class BrokenRule
    {
        private string _description;

        internal BrokenRule(string description)
        {
            _description = description;
        }

        public string Description
        {
            get { return _description; }
        }
    }

    [Serializable()]
    public class BrokenRulesCollection : ReadOnlyCollection<BrokenRule>
    {
        internal BrokenRulesCollection(IList<BrokenRule> rules)
            : base(rules)
        {
        }

        public override string ToString()
        {
            List<string> descriptions = new List<string>();
            foreach (BrokenRule rule in this)
                descriptions.Add(rule.Description);
            return string.Join(Environment.NewLine, descriptions);
        }
    }

    /// <summary>
    /// The rules of one business object, by property, and the rules that are broken now.
    /// </summary>
    public class ValidationRules
    {
        private class Rule
        {
            public RuleHandler Handler;
            public RuleArgs Args;
            public string Description;
        }

        private readonly object _target;
        private readonly List<Rule> _rules = new List<Rule>();
        private readonly Dictionary<string, List<string>> _dependants = new Dictionary<string, List<string>>();
        private readonly Dictionary<Rule, string> _broken = new Dictionary<Rule, string>();

        internal ValidationRules(object target)
        {
            _target = target;
        }

        public void AddRule(RuleHandler handler, string propertyName)
        {
            AddRule(handler, new RuleArgs(propertyName), null);
        }

        public void AddRule(RuleHandler handler, string propertyName, string description)
        {
            AddRule(handler, new RuleArgs(propertyName), description);
        }

        public void AddRule(RuleHandler handler, RuleArgs args)
        {
            AddRule(handler, args, null);
        }

        private void AddRule(RuleHandler handler, RuleArgs args, string description)
        {
            Rule rule = new Rule();
            rule.Handler = handler;
            rule.Args = args;
            rule.Description = description;
            _rules.Add(rule);
        }

        /// <summary>
        /// Goes into the same per-object list as AddRule, so instance rules and type rules behave
        /// alike here. CSLA keeps rules added with AddRule shared by all objects of the type.
        /// </summary>
        public void AddInstanceRule(RuleHandler handler, string propertyName)
        {
            AddRule(handler, propertyName);
        }

        public void AddDependantProperty(string propertyName, string dependantPropertyName)
        {
            AddDependantProperty(propertyName, dependantPropertyName, false);
        }

        public void AddDependantProperty(string propertyName, string dependantPropertyName, bool isBidirectional)
        {
            AddDependant(propertyName, dependantPropertyName);
            if (isBidirectional)
                AddDependant(dependantPropertyName, propertyName);
        }

        private void AddDependant(string propertyName, string dependantPropertyName)
        {
            List<string> list;
            if (!_dependants.TryGetValue(propertyName, out list))
            {
                list = new List<string>();
                _dependants.Add(propertyName, list);
            }
            if (!list.Contains(dependantPropertyName))
                list.Add(dependantPropertyName);
        }

        public void CheckRules()
        {
            foreach (Rule rule in _rules)
                Check(rule);
        }

        public void CheckRules(string propertyName)
        {
            CheckProperty(propertyName);
            List<string> dependants;
            if (_dependants.TryGetValue(propertyName, out dependants))
                foreach (string dependant in dependants)
                    CheckProperty(dependant);
        }

        private void CheckProperty(string propertyName)
        {
            foreach (Rule rule in _rules)
                if (rule.Args.PropertyName == propertyName)
                    Check(rule);
        }

        private void Check(Rule rule)
        {
            rule.Args.Description = string.Empty;
            if (rule.Handler(_target, rule.Args))
                _broken.Remove(rule);
            else
                _broken[rule] = string.IsNullOrEmpty(rule.Description) ? rule.Args.Description : rule.Description;
        }

        public bool IsValid
        {
            get { return _broken.Count == 0; }
        }

        internal BrokenRulesCollection GetBrokenRules()
        {
            List<BrokenRule> list = new List<BrokenRule>();
            foreach (Rule rule in _rules)
            {
                string description;
                if (_broken.TryGetValue(rule, out description))
                    list.Add(new BrokenRule(description));
            }
            return new BrokenRulesCollection(list);
        }

        internal static object GetPropertyValue(object target, string propertyName)
        {
            PropertyInfo property = target.GetType().GetProperty(propertyName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (property == null)
                throw new ArgumentException("Propriedade inexistente: " + propertyName, "propertyName");
            return property.GetValue(target, null);
        }
    }

    /// <summary>
    /// The rules that most objects share.
    /// </summary>
    public static class CommonRules
    {
        public static bool StringRequired(object target, RuleArgs e)
        {
            string value = (string)ValidationRules.GetPropertyValue(target, e.PropertyName);
            if (string.IsNullOrEmpty(value))
            {
                e.Description = string.Format("O campo '{0}' é obrigatório", e.PropertyName);
                return false;
            }
            return true;
        }

        public class MaxLengthRuleArgs : RuleArgs
        {
            private int _maxLength;

            public MaxLengthRuleArgs(string propertyName, int maxLength)
                : base(propertyName)
            {
                _maxLength = maxLength;
            }

            public int MaxLength
            {
                get { return _maxLength; }
            }
        }

        public static bool StringMaxLength(object target, RuleArgs e)
        {
            int max = ((MaxLengthRuleArgs)e).MaxLength;
            string value = (string)ValidationRules.GetPropertyValue(target, e.PropertyName);
            if (value != null && value.Length > max)
            {
                e.Description = string.Format("O campo '{0}' não pode ter mais de {1} caracteres", e.PropertyName, max);
                return false;
            }
            return true;
        }

        public static bool GuidRequired(object target, RuleArgs e)
        {
            Guid value = (Guid)ValidationRules.GetPropertyValue(target, e.PropertyName);
            if (value == Guid.Empty)
            {
                e.Description = string.Format("O campo '{0}' é obrigatório", e.PropertyName);
                return false;
            }
            return true;
        }

        public class IntegerMinValueRuleArgs : RuleArgs
        {
            private int _minValue;
            private string _message;

            public IntegerMinValueRuleArgs(string propertyName, int minValue, string message)
                : base(propertyName)
            {
                _minValue = minValue;
                _message = message;
            }

            public int MinValue
            {
                get { return _minValue; }
            }

            public string Message
            {
                get { return _message; }
            }
        }

        public static bool IntegerMinValue(object target, RuleArgs e)
        {
            IntegerMinValueRuleArgs args = (IntegerMinValueRuleArgs)e;
            int value = Convert.ToInt32(ValidationRules.GetPropertyValue(target, e.PropertyName));
            if (value < args.MinValue)
            {
                e.Description = args.Message;
                return false;
            }
            return true;
        }

        public class IntegerMaxValueRuleArgs : RuleArgs
        {
            private int _maxValue;
            private string _message;

            public IntegerMaxValueRuleArgs(string propertyName, int maxValue, string message)
                : base(propertyName)
            {
                _maxValue = maxValue;
                _message = message;
            }

            public int MaxValue
            {
                get { return _maxValue; }
            }

            public string Message
            {
                get { return _message; }
            }
        }

        public static bool IntegerMaxValue(object target, RuleArgs e)
        {
            IntegerMaxValueRuleArgs args = (IntegerMaxValueRuleArgs)e;
            int value = Convert.ToInt32(ValidationRules.GetPropertyValue(target, e.PropertyName));
            if (value > args.MaxValue)
            {
                e.Description = args.Message;
                return false;
            }
            return true;
        }
    }
}
