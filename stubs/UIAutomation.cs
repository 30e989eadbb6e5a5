// Stand-in for UI Automation: a window's element holds the automation ids on its line of the USER32_WINDOWS desktop.
using System.IO;
using System.Linq;

namespace System.Windows.Automation
{
    /// <summary>
    /// Elements come from lines of the USER32_WINDOWS file; FindFirst ignores scope and returns the
    /// element itself, where UI Automation returns a matching descendant.
    /// </summary>
    public enum TreeScope { Descendants }
    public class AutomationProperty { }
    public class ElementNotAvailableException : Exception { }
    public class Condition { internal Func<string, bool> Matches; }

    public class PropertyCondition : Condition
    {
        public PropertyCondition(AutomationProperty property, object value) { Matches = value.Equals; }
    }

    public class OrCondition : Condition
    {
        public OrCondition(params Condition[] conditions) { Matches = id => conditions.Any(condition => condition.Matches(id)); }
    }

    public class AutomationElement
    {
        public static readonly AutomationProperty AutomationIdProperty = new AutomationProperty();
        string[] ids;

        public static AutomationElement FromHandle(IntPtr window)
        {
            var line = File.ReadAllLines(Environment.GetEnvironmentVariable("USER32_WINDOWS"))[window.ToInt64() - 1];
            return new AutomationElement { ids = line.Split(' ').Skip(1).ToArray() };
        }

        public AutomationElement FindFirst(TreeScope scope, Condition condition)
        {
            return ids.Any(condition.Matches) ? this : null;
        }
    }
}
