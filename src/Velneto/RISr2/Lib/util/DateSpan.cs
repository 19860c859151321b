using System;
using System.Collections.Generic;

namespace Velneto.RISr2.Lib.util
{
    /// <summary>
    /// A date-time interval [Start, End] with a Tag and a Description, and the interval algebra the
    /// calendar uses for availability. Intersect answers NoValueDateSpan when the spans do not
    /// meet; spans that only touch meet in a zero-length span. Spans sort by Start, then End.
    /// </summary>
    public class DateSpan : IComparable<DateSpan>, IComparable
    {
        /// <summary>The "no interval" answer of Intersect; compare with it by reference.</summary>
        public static readonly DateSpan NoValueDateSpan = new DateSpan(DateTime.MinValue, DateTime.MinValue);

        public DateTime Start { get; set; }
        public DateTime End { get; set; }
        public object Tag { get; set; }
        public string Description { get; set; }

        public DateSpan(DateTime start, DateTime end)
        {
            Start = start;
            End = end;
        }

        /// <summary>A span between the two times, whichever comes first.</summary>
        public static DateSpan CreateSpanWithMinMax(DateTime a, DateTime b)
        {
            return a <= b ? new DateSpan(a, b) : new DateSpan(b, a);
        }

        public static DateTime Max(DateTime a, DateTime b)
        {
            return a >= b ? a : b;
        }

        public static DateTime Min(DateTime a, DateTime b)
        {
            return a <= b ? a : b;
        }

        /// <summary>Whether the time falls in the span: from its start, up to but not including its end.</summary>
        public bool IsDateInRange(DateTime time)
        {
            return Start <= time && time < End;
        }

        /// <summary>The common part of the two spans, or NoValueDateSpan when they do not meet.</summary>
        public DateSpan Intersect(DateSpan other)
        {
            DateTime start = Max(Start, other.Start);
            DateTime end = Min(End, other.End);
            if (start > end)
                return NoValueDateSpan;
            return new DateSpan(start, end) { Tag = Tag, Description = Description };
        }

        /// <summary>The span from the earlier start to the later end of the two.</summary>
        public DateSpan Union(DateSpan other)
        {
            return new DateSpan(Min(Start, other.Start), Max(End, other.End)) { Tag = Tag, Description = Description };
        }

        /// <summary>
        /// This span less the other: null when the other covers it whole; this very span alone when
        /// they do not overlap; one piece when the other covers one end; two when it lies inside.
        /// </summary>
        public DateSpan[] Subtract(DateSpan other)
        {
            if (other.End <= Start || other.Start >= End)
                return new[] { this };
            if (other.Start <= Start && other.End >= End)
                return null;
            List<DateSpan> rest = new List<DateSpan>();
            if (other.Start > Start)
                rest.Add(new DateSpan(Start, other.Start) { Tag = Tag, Description = Description });
            if (other.End < End)
                rest.Add(new DateSpan(other.End, End) { Tag = Tag, Description = Description });
            return rest.ToArray();
        }

        /// <summary>Both lists as one sorted list in which overlapping or touching spans are merged.</summary>
        public static List<DateSpan> UnionSpans(List<DateSpan> listA, List<DateSpan> listB)
        {
            List<DateSpan> all = new List<DateSpan>();
            if (listA != null) all.AddRange(listA);
            if (listB != null) all.AddRange(listB);
            all.Sort();
            List<DateSpan> result = new List<DateSpan>();
            foreach (DateSpan span in all)
            {
                DateSpan last = result.Count > 0 ? result[result.Count - 1] : null;
                if (last != null && span.Start <= last.End)
                    result[result.Count - 1] = last.Union(span);
                else
                    result.Add(span);
            }
            return result;
        }

        public int CompareTo(DateSpan other)
        {
            if (other == null) return 1;
            int c = Start.CompareTo(other.Start);
            return c != 0 ? c : End.CompareTo(other.End);
        }

        int IComparable.CompareTo(object obj)
        {
            return CompareTo(obj as DateSpan);
        }

        public override string ToString()
        {
            return Start + " - " + End;
        }
    }
}
