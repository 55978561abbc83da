/*
 * Represents one verification of a record: an optional date, a three-state result and the list of
 * Person reviewers who confirmed it. Result is the mapped value and only refreshes the in-memory
 * summary, while the unmapped Result2 is meant for binding and, on every set, updates the
 * logged-in user's place in the reviewer list and writes a log entry through a short-lived SICtx.
 * Text holds a readable summary and LogText a labelled line built with TextHelper. Equality and
 * hashing depend on Id alone.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Text;
using Prism.Mvvm;
using System.Data.Entity;
using System.Diagnostics;
using System.Windows;
using VELRATOR.IOModuleProject;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;
using VELRATOR.ModelModuleProject.SpeciesIdentification;
using VELRATOR.ToolModuleProject;

namespace VELRATOR.ModelModuleProject.CommonModel.DbData
{
    public class Rating : BindableBase, ILogText
    {
        /// <summary>
        /// Starts with an empty reviewer list so the Contains, Add and Remove calls in
        /// PersistOnDBManyControlers and the loops in ToText and RatingToText have a list to work
        /// on.
        /// </summary>
        public Rating()
        {
            Controlers = new List<Person>();
        }

        #region properties
        private int id;

        public int Id
        {
            get { return id; }
            set { id = value; }
        }

        private DateTime? date;

        public DateTime? Date
        {
            get { return date; }
            set { date = value; }
        }

        private bool? result;

        public bool? Result
        {
            get { return result; }
            // Setting Result, as when the entity is loaded, mirrors the value into result2 without
            // raising a change notification or touching the database, and rebuilds the Text
            // summary from Date and Controlers.
            set
            {
                result = value;
                result2 = result;
                text = ToText();
            }
        }

        private bool? result2;

        /// <summary>
        /// Setting this raises PropertyChanged, copies the value into result so it is what gets
        /// saved, and then runs PersistOnDBManyControlers on every assignment, including one that
        /// repeats the current value.
        /// </summary>
        [NotMapped]
        public bool? Result2
        {
            get { return result2; }
            set { SetProperty(ref result2, value);
                result = value;
                PersistOnDBManyControlers();
            }
        }

        private List<Person> controler;

        public virtual List<Person> Controlers
        {
            get { return controler; }
            set { controler = value; }
        }
        #endregion

        #region Label
        /// <summary>
        /// Built on first read and shared by all instances; keys are property names matched with
        /// nameof in RatingToText, values are the captions printed before each value.
        /// </summary>
        private static Dictionary<string, string> label;

        [NotMapped]
        public static Dictionary<string, string> Label
        {
            get
            {
                if (label == null)
                {
                    label = new Dictionary<string, string>()
                    {
                        { "Id", "Id w bazie" },
                        { "Date", "Data weryfikacji" },
                        { "Result", "Ocena" },

                    };
                }
                return label;
            }
        }
        #endregion

        #region PersistOnDB
        private void PersistOnDBSingleControler()
        {
            try
            {
                using (var ctx = new SICtx())
                {
                    ctx.Database.Log = s => Debug.WriteLine(s);

                    var controler1 = Person.QueryAll2(ctx).FirstOrDefault(o => o.DORTETIXName == Permissions.Instance.UserName);
                    if (controler1 != null)
                    {
                        this.Controlers.Add(controler1);
                    }

                    if (Controlers != null) Controlers = null;
                    Date = DateTime.Now;

                    ctx.Entry(this).State = EntityState.Added;
                    ctx.SaveChanges();
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        private void PersistOnDBManyControlers()
        {
            try
            {
                using (var ctx = new SICtx())
                {
                    // Every SQL statement the context issues is echoed to the debug output.
                    ctx.Database.Log = s => Debug.WriteLine(s);

                    // The current reviewer is the Person whose DORTETIXName equals the logged-in
                    // user name. If none matches, Controlers and Date are left untouched and only
                    // the save and log run.
                    var controler1 = Person.QueryAll2(ctx).FirstOrDefault(o => o.DORTETIXName == Permissions.Instance.UserName);

                    if (controler1 != null)
                    {
                        // True stamps Date with the current time and adds the user once; false
                        // removes the user and clears Date only when nobody is left, so with
                        // reviewers A and B, A answering false leaves B and keeps Date; null
                        // clears Date even if other reviewers remain.
                        if (Result2==true)
                        {
                            Date = DateTime.Now;
                            if (!Controlers.Contains(controler1))
                            {
                                this.Controlers.Add(controler1);
                            }   
                        }
                        else if (Result2 == false)
                        {
                           
                            if (Controlers.Contains(controler1)) Controlers.Remove(controler1);


                            if (Controlers.Count==0)
                            {
                                Date = null;
                            }
                        }
                        else
                        {
                            Date = null;
                            if (Controlers.Contains(controler1)) Controlers.Remove(controler1);
                        }
                    }
                    IDbService dbService = new DbService();

                    if (TryUpdateModel(ctx))
                    {
                        Loging.LogDb<Rating, RecordLog>(dbService, ctx, this, "I");
                        Loging.Log(SIGlobal.Logger, "Rating I", this);
                    }
                    else
                    {
                        
                        // For the second attempt each reviewer, with its Address, Institution and
                        // Title, is detached from ctx by DetachControler.
                        foreach (var rel in Controlers)
                        {
                            DetachControler(ctx,rel);
                        }
                        if (TryUpdateModel(ctx))
                        {
                            Loging.LogDb<Rating, RecordLog>(dbService, ctx, this, "I");
                            Loging.Log(SIGlobal.Logger, "Rating I", this);
                        }
                        else
                        {
                            Loging.LogDb<Rating, RecordLog>(dbService, ctx, this, "E");
                            Loging.Log(SIGlobal.Logger, "Rating E", this);
                        }

                    }

                }

            }
            catch (Exception ex)
            {
                // Any exception from the context, the lookup or the logging is shown in a message
                // box and not rethrown, so the Result2 setter still returns normally.
                MessageBox.Show(ex.ToString());
            }

        }

        private bool TryUpdateModel(SICtx ctx)
        {
            return true;

        }

        /// <summary>
        /// Searches only the context's Local cache, not the database, matching by key (PersonId or
        /// Id) rather than by reference, and sets each match to Detached so ctx stops tracking it;
        /// related objects that are null or not loaded are skipped.
        /// </summary>
        private static void DetachControler(SICtx ctx,Person controler)
        {
            
            var pers = ctx.Set<Person>().Local.FirstOrDefault(f => f.PersonId == controler.PersonId);

            if (pers!=null)
            {
                ctx.Entry(pers).State = EntityState.Detached;
            }

            if (controler.Address!=null)
            {
                var obj = ctx.Set<Address>().Local.FirstOrDefault(f=>f.Id==controler.Address.Id);
                if (obj!=null)
                {
                    ctx.Entry(obj).State = EntityState.Detached;
                }
            }

            if (controler.Institution != null)
            {
                var obj = ctx.Set<Institution>().Local.FirstOrDefault(f => f.Id == controler.Institution.Id);
                if (obj != null)
                {
                    ctx.Entry(obj).State = EntityState.Detached;
                }
            }
            if (controler.Title != null)
            {
                var obj = ctx.Set<Title>().Local.FirstOrDefault(f => f.Id == controler.Title.Id);
                if (obj != null)
                {
                    ctx.Entry(obj).State = EntityState.Detached;
                }
            }
        }
        #endregion

        #region text

        private string text;

        [NotMapped]
        public string Text
        {
            get { return text; }
            set { SetProperty(ref text, value); }
        }
        #endregion text

       #region find
        public static void HandleResultOnDb(Rating rating)
        {
            try
            {
                if (rating != null)
        {
                    using (var ctx = new SICtx())
                    {
                        ctx.Database.Log = s => Debug.WriteLine(s);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }

        }

        #endregion

        #region ToString

        /// <summary>
        /// Equals and GetHashCode rely on this string, so two ratings with the same Id are equal
        /// whatever their other fields, and ratings whose Id was never set (0) all compare equal.
        /// </summary>
        public override string ToString()
        {
            try
            {
                return Id.ToString();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                return null;
            }
        }

        /// <summary>
        /// Builds the summary behind Text: Date as day-month-year followed by a comma and a space
        /// when present, then each reviewer's Text appended with no separator.
        /// </summary>
        private string ToText()
        {
            var sb = new StringBuilder();
            if (Date.HasValue) sb.Append(Date.Value.ToString("dd-MM-yyyy, "));

            if (Controlers != null)
            {
                foreach (var sciControler in Controlers)
                {
                    sb.Append(sciControler.Text);
                }
            }

            return sb.ToString() ?? "";
        }

        public override bool Equals(object obj)
        {
            return obj != null && ToString().Equals(obj.ToString());
        }

        public override int GetHashCode()
        {
            return ToString().GetHashCode();
        }
        #endregion

        /// <summary>
        /// Produces the log line: the prefix Weryfikacja=, then Id when withId is set, Date and
        /// Result with captions from Label, and each reviewer's LogText when relWithId is set; the
        /// result is trimmed, and on an exception a message box is shown and null returned.
        /// </summary>
        private string RatingToText(bool withId = true, bool relWithId = true)
        {
            try
            {
                var sb = new StringBuilder();
                sb.AppendFormat($"Weryfikacja=");
                if (withId) TextHelper.AppendInt(Label, nameof(Id), sb, Id);
                TextHelper.AppendNullable(Label, nameof(Date), sb, Date);
                TextHelper.AppendNullable(Label, nameof(Result), sb, Result);
                if (relWithId)
                {
                    foreach (var controler in this.Controlers)
                    {
                        sb.Append(((ILogText) controler).LogText);
                    }
                }
                return sb.ToString().Trim();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                return null;
            }
        }

        /// <summary>
        /// Always asks RatingToText for both the Id and the reviewers' own log text.
        /// </summary>
        public string LogText
        {
            get { return RatingToText(true, true); }
        }
    }
}
