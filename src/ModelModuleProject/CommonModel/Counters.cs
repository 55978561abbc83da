/*
 * Counter subclasses keep tallies in public int fields that Reset zeroes. IsValid checks whether
 * the parts add up to the `all` total, and ToString builds a labeled multi-line summary. ToString
 * clears a shared StringBuilder and then calls the subclass's DefineToString, whose AddCounter
 * calls append to that builder. Counters is a string-keyed registry of such counter instances.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;

namespace VELRATOR.ModelModuleProject.CommonModel
{
    public abstract class Counter
    {
        /// <summary>
        /// One builder per counter, reused by every ToString call, so the returned text never
        /// carries over lines from an earlier call.
        /// </summary>
        StringBuilder sb;

        public Counter()
        {
            // Reset runs from the base constructor before sb is assigned, so Reset overrides must
            // only zero fields and never call AddCounter.
            Reset();
            sb = new StringBuilder();
        }

        public abstract void Reset();
        public abstract bool IsValid { get; }
        public abstract void DefineToString();

        protected void AddCounter(string label, int counter, string punctuation)
        {
            // The label is joined into the format string, so a label must not contain braces;
            // AddCounter("Sire in file", 3, newline) appends "Sire in file 3" and then the
            // newline.
            sb.AppendFormat(label + " {1}{0}", punctuation, counter);
        }

        public override string ToString()
        {
            sb.Clear();
            DefineToString();
            return sb.ToString();
        }

    }

    public class Counters
    {
        Dictionary<string, Counter> list;

        public Counters()
        {
            list = new Dictionary<string, Counter>();
        }

        public void Add(string key, Counter counter)
        {
            // Dictionary.Add throws on a null key and on a key that is already registered.
            list.Add(key, counter);
        }

        public Counter Counter(string key)
        {
            // Throws KeyNotFoundException when no counter was added under the key.
            return list[key];
        }

    }

    public class FamilyCounter : Counter
    {
        public int all;
        public int sire;
        public int dam;
        public int damSire;
        public int child;

        public FamilyCounter() { }

        public override void Reset()
        {
            all = 0;
            sire = 0;
            dam = 0;
            damSire = 0;
            child = 0;
        }

        public override bool IsValid
        {
            get
            {
                // With sire=2, dam=1, damSire=0, child=1 the check holds only when all is 4; `all`
                // itself is not printed by DefineToString.
                return all == sire + dam + damSire + child;
            }
        }

        public override void DefineToString()
        {
            AddCounter("Sire in file", sire, Environment.NewLine);
            AddCounter("Dam in file", dam, Environment.NewLine);
            AddCounter("Dam Sire in file", damSire, Environment.NewLine);
            AddCounter("Child in file", child, Environment.NewLine);
        }

    }

    public class RecordCounter : Counter
    {
        public int all;
        public int dupInF;
        public int newVsDb;
        public int newDataVsDb;
        public int dupVsDb;
        public int modVsDb;

        public RecordCounter() { }

        public override void Reset()
        {
            all = 0;
            dupInF = 0;
            newVsDb = 0;
            newDataVsDb = 0;
            dupVsDb = 0;
            modVsDb = 0;
        }

        public override bool IsValid
        {
            get
            {
                // Every record must land in exactly one of the five categories for the sum to
                // match `all`.
                return all == dupInF + newVsDb + newDataVsDb + dupVsDb + modVsDb;
            }
        }

        public override void DefineToString()
        {
            AddCounter("All records in file", all, Environment.NewLine);
            AddCounter("Duplicated in file", dupInF, Environment.NewLine);
            AddCounter("New record versus db", newVsDb, Environment.NewLine);
            AddCounter("New data in record versus db", newDataVsDb, Environment.NewLine);
            AddCounter("Duplicated versus db", dupVsDb, Environment.NewLine);
            AddCounter("Modified versus db", modVsDb, Environment.NewLine);
        }

    }

    public class ValidationCounter : Counter
    {
        public int all;
        public int valid;
        public int error;

        public ValidationCounter() { }

        public override void Reset()
        {
            all = 0;
            valid = 0;
            error = 0;
        }

        public override bool IsValid
        {
            get
            {
                // Holds only when error is 0 and valid equals all; all=5, valid=4, error=1 passes
                // the sum but still returns false.
                return all == valid + error && all == valid;
            }
        }

        public override void DefineToString()
        {
            AddCounter("Validation passed", valid, Environment.NewLine);
            AddCounter("Validation errors", error, Environment.NewLine);
        }

    }


}
