// Stand-in for the maker's Otimiza framework, written from how src/ calls it.
using System;

namespace OtimizaCsla
{
    /// <summary>
    /// A search object that turns what the user filled in into a SQL filter.
    /// </summary>
    public interface ISearchBase
    {
        string GetFilter();
    }

    /// <summary>
    /// Builds SQL filter and sort fragments.
    /// </summary>
    public static class FilterParser
    {
        /// <summary>
        /// Formats a filter, doubling the quotes inside the text arguments.
        /// </summary>
        public static string Format(string format, params object[] args)
        {
            object[] safe = new object[args.Length];
            for (int i = 0; i < args.Length; i++)
            {
                string text = args[i] as string;
                safe[i] = text == null ? args[i] : text.Replace("'", "''");
            }
            return string.Format(format, safe);
        }

        /// <summary>
        /// Cleans a filter or sort fragment: null becomes empty, blanks around it go.
        /// </summary>
        public static string Parse(string expression)
        {
            return expression == null ? string.Empty : expression.Trim();
        }
    }

    /// <summary>
    /// Marks a property whose change is not announced.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class NotNotifyPropertyChangeAttribute : Attribute
    {
    }
}
