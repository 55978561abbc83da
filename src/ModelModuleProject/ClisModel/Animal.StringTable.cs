/*
 * Validates an animal's IdStr, builds fixed sample animals and families for tests, and converts an
 * animal to and from rows of strings. IdStrValidationRule checks for an empty IdStr first, then
 * the format, then whether any two of this animal, Dad, Mom and Mom.Dad share an IdStr. ToTable
 * writes the animal out as 17 strings. FromTable passes a row to Step0, Step1 or Step3 depending
 * on the step. Each step reads fixed column positions. Race and breeder are looked up in a new
 * ClisCtx and sex in SexDb. HandleDad, HandleMom and HandleMomDad then choose between a stored
 * parent and one built from the row. IsNew tells whether the database has any animal with this
 * IdStr.
 */
using System;
using System.ComponentModel;
using System.Data.Entity;
using System.Linq;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using VELRATOR.ModelModuleProject.CommonModel;
using VELRATOR.ModelModuleProject.CommonModel.DbData;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;
using System.Windows;

namespace VELRATOR.ModelModuleProject.ClisModel {
    /// <summary>
    /// Class used to store information about an animal
    /// </summary>
    public partial class Animal : ICloneable, IDbId, ILabTypes<Animal>, IDictionaries, IFilter, ISlave<Sample>, ILogText, IDbQueryForMaster<Animal>, IDbQuery<Animal>,
        IInteractions<Animal>, IGroupInteractions<List<Animal>>, ITypeCommands, ITypeStatus, IRefreshModel<Animal>, IViewResource, IDialogBuilder, ITypeDbId,
        ITypeParents<Animal, Animal>, IDbName, IDataErrorInfo, ITestEntity<Animal>, IStringTableConverter, IDuplicate, IStringID<Animal>, IDataRowConverter {
        #region IdStr Validation
        /// <summary>
        /// Returns the first error message that applies, or null when the IdStr passes. The empty
        /// check runs first, so IdStrRegexValidationRule never gets a null string. Example: IdStr
        /// "PL00004" with Dad.IdStr "PL00004" passes the first two checks and returns the
        /// animal-and-dad message.
        /// </summary>
        private string IdStrValidationRule(string idStr) {
            string animalId = Headers.AnimalId;
            //IdStrEmptyValidationRule
            if (string.IsNullOrWhiteSpace(idStr)) {
                return string.Format("{0} {1}", animalId, IdStrEmptyError);
            }
            //IdStrRegexValidationRule
            if (IdStrRegexValidationRule(idStr)) {
                return string.Format("{0} {1}", animalId, IdStrRegexError);
            }
            //IdStrSameIdValidationRule
            if (IdStrSameIdValidationRule(this, Dad)) {
                return string.Format("{0} and {1} {2}", animalId, Headers.DadId, IdStrSameError);
            }
            if (IdStrSameIdValidationRule(this, Mom)) {
                return string.Format("{0} and {1} {2}", animalId, Headers.MomId, IdStrSameError);
            }
            if (IdStrSameIdValidationRule(Dad, Mom)) {
                return string.Format("{0} and {1} {2}", Headers.DadId, Headers.MomId, IdStrSameError);
            }
            // Mom's dad is compared only when Mom is set. Dad's own parents are never checked.
            if (Mom != null) {
                if (IdStrSameIdValidationRule(this, Mom.Dad)) {
                    return string.Format("{0} and {1} {2}", Headers.AnimalId, Headers.MomsDadId, IdStrSameError);
                }
                if (IdStrSameIdValidationRule(Mom, Mom.Dad)) {
                    return string.Format("{0} and {1} {2}", Headers.MomId, Headers.MomsDadId, IdStrSameError);
                }
                if (IdStrSameIdValidationRule(Dad, Mom.Dad)) {
                    return string.Format("{0} and {1} {2}", Headers.DadId, Headers.MomsDadId, IdStrSameError);
                }
            }
            return null;
        }
        /// <summary>
        /// Returns true when idStr matches none of the five patterns, so true means the format is
        /// invalid. The patterns are anchored and allow only upper-case letters. Example: "PL00004"
        /// (two letters, five digits) matches the first pattern and gives false. "PL0001" has only
        /// four digits after its letters and fits no pattern, so it gives true. A null idStr makes
        /// Regex.Match throw.
        /// </summary>
        public bool IdStrRegexValidationRule(string idStr) {
            Regex spainRegex = new Regex(@"^[A-Z]{2}[0-9]{5,12}$");
            Regex polandRegex = new Regex(@"^[0-9]{4,12}$");
            Regex maltaRegex = new Regex(@"^[A-Z]{3}[0-9]{5,12}$");
            Regex franceRegex = new Regex(@"^[A-Z]{7}[0-9]{5}$");
            Regex chinaRegex = new Regex(@"^[A-Z]{3}-[A-Z]{3}-[A-Z]{1}[0-9]{5}$");
            Match spainMatch = spainRegex.Match(idStr);
            Match polandMatch = polandRegex.Match(idStr);
            Match maltaMatch = maltaRegex.Match(idStr);
            Match franceMatch = franceRegex.Match(idStr);
            Match chinaMatch = chinaRegex.Match(idStr);
            // A match on any one pattern is enough to accept the string.
            if (spainMatch.Success || polandMatch.Success || maltaMatch.Success || franceMatch.Success || chinaMatch.Success) {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Two animals count as the same only when both exist and both have a non-blank IdStr. The
        /// comparison is ordinal and case-sensitive, so two parents whose ids are not set raise no
        /// error.
        /// </summary>
        private bool IdStrSameIdValidationRule(Animal animal1, Animal animal2) {
            if (animal1 == null || animal2 == null) return false;
            if (string.IsNullOrWhiteSpace(animal1.IdStr) || string.IsNullOrWhiteSpace(animal2.IdStr)) return false;
            if (animal1.IdStr == animal2.IdStr) { return true; }
            return false;
        }
        #endregion
        #region ITestEntity<Animal>
        /// <summary>
        /// NotMapped keeps these helper properties out of the Entity Framework model. Each get
        /// builds a new instance.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.NotMappedAttribute]
        public Animal TestEntity {
            get { return AnimalData(); }
        }
        /// <summary>
        /// Returns the same fixed data as TestEntity; nothing here is random.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.NotMappedAttribute]
        public Animal RandomEntity {
            get { return TestEntity; }
        }
        /// <summary>
        /// Returns the four-animal list from AnimalFamilyToList, with one sample and one test
        /// attached to the last element.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.NotMappedAttribute]
        public List<Animal> Family {
            get { return AnimalFamilySampleTest(); }
        }
        /// <summary>
        /// Minimal animal with Id 0 and default IdStr "PL00004", so Entity Framework would treat it
        /// as not yet stored.
        /// </summary>
        private static Animal AnimalData(string idStr = "PL00004", string name = "Adam") {
            Animal animal = new Animal() {
                Id = 0,
                IdStr = idStr,
                Name = name,
            };
            return animal;
        }

        /// <summary>
        /// Needs RaceDb and BreederDb to hold at least one entry each; an empty list throws on the
        /// [0] index.
        /// </summary>
        private static Animal AnimalData(Sex sex, string idStr = "PL00004", string name = "Adam") {
            Animal animal = new Animal() {
                Id = 0,
                IdStr = idStr,
                Name = name,
                DateOfBirth = new DateTime(2015, 3, 13),
                Race = RaceDb[0],
                Sex = sex,
                Embriotransfer = true,
                Breeder = BreederDb[0],
                IsTwin = true,
                IsOriginOnPaper = true,
                BloodTypeTestNr = "krew AA",
                Note = "masa 500 kg",
            };
            return animal;
        }

        /// <summary>
        /// Builds a three-generation graph and returns the youngest animal. PL00004 has Dad PL00003
        /// and Mom PL00002, and PL00002's Dad is PL00001. The three males take SexDb[1] and the
        /// mother takes SexDb[0].
        /// </summary>
        public static Animal AnimalFamily() {
            Animal dad = AnimalData(SexDb[1], "PL00001", "Antoni");
            Animal mom = AnimalData(SexDb[0], "PL00002", "Zofia");
            Animal hagrid = AnimalData(SexDb[1], "PL00003", "Edward");
            Animal harry = AnimalData(SexDb[1], "PL00004", "Adam");
            mom.Dad = dad;
            harry.Dad = hagrid;
            harry.Mom = mom;
            return harry;
        }
        /// <summary>
        /// Same graph as AnimalFamily, returned in the order dad, mom, hagrid, harry. Index 3 is
        /// therefore the youngest animal, which AnimalFamilySampleTest relies on.
        /// </summary>
        public static List<Animal> AnimalFamilyToList() {
            Animal dad = AnimalData(SexDb[1], "PL00001", "Antoni");
            Animal mom = AnimalData(SexDb[0], "PL00002", "Zofia");
            Animal hagrid = AnimalData(SexDb[1], "PL00003", "Edward");
            Animal harry = AnimalData(SexDb[1], "PL00004", "Adam");
            mom.Dad = dad;
            harry.Dad = hagrid;
            harry.Mom = mom;
            List<Animal> list = new List<Animal> { dad, mom, hagrid, harry };
            return list;
        }

        /// <summary>
        /// Sets both sides of the link, sample.Animal and animal.Samples, so navigation works in
        /// either direction without a database.
        /// </summary>
        private Animal AnimalSample() {
            Sample sample = Sample.SampleData();
            Animal animalFamily = AnimalFamily();
            sample.Animal = animalFamily;
            animalFamily.Samples.Add(sample);
            return animalFamily;
        }

        /// <summary>
        /// Links all three levels in both directions: test to sample and sample to animal.
        /// </summary>
        private Animal AnimalSampleTest() {
            Test test = Test.TestData();
            Sample sample = Sample.SampleData();
            Animal animalFamily = AnimalFamily();
            test.Sample = sample;
            sample.Tests.Add(test);
            sample.Animal = animalFamily;
            animalFamily.Samples.Add(sample);
            return animalFamily;
        }

        private List<Animal> AnimalFamilySampleTest() {
            Test test = Test.TestData();
            Sample sample = Sample.SampleData();
            List<Animal> animalFamily = AnimalFamilyToList();
            test.Sample = sample;
            sample.Tests.Add(test);
            // Index 3 is the youngest animal ("Adam"), as laid out by AnimalFamilyToList.
            sample.Animal = animalFamily[3];
            animalFamily[3].Samples.Add(sample);
            return animalFamily;
        }
        #endregion ITestEntity<Animal>
        #region IStringTable
        /// <summary>
        /// Column order: IdStr, Name, BloodTypeTestNr, Note, birth date, twin, origin on paper,
        /// embryo transfer, race, sex, breeder, dad id and name, mom id and name, mom's dad id and
        /// name. Missing nullable values and references become "", but the first four strings are
        /// copied as they are and may be null. DateOfBirth uses the current culture's format. This
        /// order differs from the positions read by Step0 and Step1.
        /// </summary>
        public string[] ToTable() {
            string[] stringTable = {
                                            IdStr,
                                            Name,
                                            BloodTypeTestNr,
                                            Note,
                                            DateOfBirth.HasValue ? DateOfBirth.ToString() : "",
                                            IsTwin.HasValue ? IsTwin.ToString() : "",
                                            IsOriginOnPaper.HasValue ? IsOriginOnPaper.ToString() : "",
                                            Embriotransfer.HasValue ? Embriotransfer.ToString() : "",
                                            Race != null ? Race.Name : "",
                                            Sex != null ? Sex.Name : "",
                                            Breeder != null ? Breeder.Name : "",
                                            Dad != null ? Dad.IdStr : "",
                                            Dad != null ? Dad.Name : "",
                                            Mom != null ? Mom.IdStr : "",
                                            Mom != null ? Mom.Name : "",
                                            (Mom != null ? Mom.Dad != null ? Mom.Dad.IdStr : "" : ""),
                                            (Mom != null ? Mom.Dad != null ? Mom.Dad.Name : "" : "")
                                        };
            return stringTable;
        }
        /// <summary>
        /// The step selects the column layout. Any value other than 0, 1 or 3 leaves the animal
        /// unchanged.
        /// </summary>
        public void FromTable(string[] row, int step) {
            if (step == 0) {
                Step0(row);
            }
            else if (step == 1) {
                Step1(row);
            }
            else if (step == 3) {
                Step3(row);
            }
        }
        public void FromTable(string[] row, int step, int counter) {

        }
        /// <summary>
        /// Layout: 0 IdStr, 1 Name, 2 and 3 dad id and name, 4 and 5 mom id and name, 6 birth date,
        /// 7 race, 8 breeder-independent sex, 9 breeder, 10 twin, 11 blood test number, 12 origin
        /// on paper. A row shorter than 13 entries throws inside the try, and fields already
        /// assigned keep their new values. Note, Embriotransfer and Mom.Dad are not read.
        /// </summary>
        private void Step0(string[] row) {
            try {
                // Null ids used when a lookup finds nothing, so RaceId, SexId and BreederId are
                // cleared rather than left stale.
                int? ros = null, ss = null, bros = null;
                //UPDATE
                IdStr = Tool.ParseStr(row[0]);
                Name = Tool.ParseStr(row[1]);
                BloodTypeTestNr = Tool.ParseStr(row[11]);
                DateOfBirth = Tool.GetDateTime2(Tool.ParseStr(row[6]));
                IsTwin = BooleanValue(Tool.ParseStr(row[10]));
                IsOriginOnPaper = BooleanValue(Tool.ParseStr(row[12]));
                // A new context is opened for every row. Lookups match the name exactly; an
                // unknown name sets both the reference and its id to null.
                using (ClisCtx dbEntities = new ClisCtx()) {
                    string rtemp = Tool.ParseStr(row[7]);
                    Race raceInput = dbEntities.Races.FirstOrDefault(r => r.Name == rtemp);

                    Race = raceInput;
                    RaceId = raceInput != null ? raceInput.Id : ros;
                    string stemp = Tool.ParseStr(row[8]);
                    Sex sexInput = SexDb.FirstOrDefault(s => s.Name == stemp);
                    Sex = sexInput;
                    SexId = sexInput != null ? sexInput.Id : ss;
                    string btemp = Tool.ParseStr(row[9]);
                    Breeder breederInput = dbEntities.Breeders.FirstOrDefault(r => r.Name == btemp);
                    Breeder = breederInput;
                    BreederId = breederInput != null ? breederInput.Id : bros;
                    // If SexDb has no entry named "M" or "F", male.Id or female.Id throws when the
                    // row names that parent, and the catch below handles it.
                    Sex male = SexDb.FirstOrDefault(s => s.Name == "M");
                    Sex female = SexDb.FirstOrDefault(s => s.Name == "F");
                    //Dad
                    string didtemp = Tool.ParseStr(row[2]);
                    // The stored parent is found by IdStr. A row-built parent exists only when the
                    // id cell is not blank; it is a new, unsaved Animal with a fixed sex.
                    Animal dadDb = QueryAll(dbEntities).FirstOrDefault(a => a.IdStr == didtemp);
                    Animal dadFile = string.IsNullOrWhiteSpace(didtemp) ? null : new Animal { IdStr = didtemp, Name = Tool.ParseStr(row[3]), Sex = male, SexId = male.Id };
                    HandleDad(dadDb, dadFile);
                    //Mom
                    string midtemp = Tool.ParseStr(row[4]);
                    Animal momDb = QueryAll(dbEntities).FirstOrDefault(a => a.IdStr == midtemp);
                    Animal momFile = string.IsNullOrWhiteSpace(midtemp) ? null : new Animal { IdStr = midtemp, Name = Tool.ParseStr(row[5]), Sex = female, SexId = female.Id };
                    HandleMom(momDb, momFile);
                }
            }
            catch (Exception ex) {
                // The error is shown to the user and not rethrown, so the caller cannot tell that
                // the row failed.
                MessageBox.Show(ex.ToString());
            }
        }
        /// <summary>
        /// When both candidates exist, matching ParentText keeps the stored record and its Id. A
        /// mismatch uses the row-built animal with MomId null. When only one candidate exists, that
        /// one is used. When neither exists, Mom and MomId are left as they were rather than
        /// cleared.
        /// </summary>
        public void HandleMom(Animal parentDb, Animal parentF) {
            if ((parentDb != null) && (parentF != null)) {
                if (parentDb.ParentText == parentF.ParentText) {
                    Mom = parentDb;
                    MomId = parentDb.Id;
                }
                else {
                    Mom = parentF;
                    MomId = null;
                }
            }
            else if ((parentDb != null) && (parentF == null)) {
                Mom = parentDb;
                MomId = parentDb.Id;
            }
            else if ((parentDb == null) && (parentF != null)) {
                Mom = parentF;
                MomId = null;
            }
        }
        /// <summary>
        /// Same choice as HandleMom, applied to Dad and DadId.
        /// </summary>
        public void HandleDad(Animal parentDb, Animal parentF) {
            if ((parentDb != null) && (parentF != null)) {
                if (parentDb.ParentText == parentF.ParentText) {
                    Dad = parentDb;
                    DadId = parentDb.Id;
                }
                else {
                    Dad = parentF;
                    DadId = null;
                }
            }
            else if ((parentDb != null) && (parentF == null)) {
                Dad = parentDb;
                DadId = parentDb.Id;
            }
            else if ((parentDb == null) && (parentF != null)) {
                Dad = parentF;
                DadId = null;
            }
        }
        /// <summary>
        /// Writes into Mom, so Mom must already be set. If Mom is null and either argument is
        /// non-null, a NullReferenceException is thrown.
        /// </summary>
        public void HandleMomDad(Animal parentDb, Animal parentF) {
            if ((parentDb != null) && (parentF != null)) {
                if (parentDb.ParentText == parentF.ParentText) {
                    Mom.Dad = parentDb;
                    Mom.DadId = parentDb.Id;
                }
                else {
                    Mom.Dad = parentF;
                    Mom.DadId = null;
                }
            }
            else if ((parentDb != null) && (parentF == null)) {
                Mom.Dad = parentDb;
                Mom.DadId = parentDb.Id;
            }
            else if ((parentDb == null) && (parentF != null)) {
                Mom.Dad = parentF;
                Mom.DadId = null;
            }
        }
        /// <summary>
        /// Exact, case-sensitive match against DictionaryEntity's lists. The true list is checked
        /// first, so a string found in both gives true. A string found in neither, including an
        /// empty one, gives null.
        /// </summary>
        private bool? BooleanValue(string rowValue) {
            foreach (string trueItem in DictionaryEntity.TrueDictionary) {
                if (rowValue == trueItem)
                    return true;
            }
            foreach (string falseItem in DictionaryEntity.FalseDictionary) {
                if (rowValue == falseItem)
                    return false;
            }
            return null;
        }
        /// <summary>
        /// Layout: 0 IdStr, 1 Name, 2 and 3 dad id and name, 4 and 5 mom id and name, 6 and 7 mom's
        /// dad id and name, 8 birth date, 9 race, 10 sex, 11 breeder, 12 embryo transfer. Needs 13
        /// entries. BloodTypeTestNr, IsTwin and IsOriginOnPaper are not read.
        /// </summary>
        private void Step1(string[] row) {
            try {
                int? ros = null, ss = null, bros = null;
                //UPDATE
                IdStr = Tool.ParseStr(row[0]);
                Name = Tool.ParseStr(row[1]);
                DateOfBirth = Tool.GetDateTime2(Tool.ParseStr(row[8]));
                Embriotransfer = BooleanValue(Tool.ParseStr(row[12]));
                using (ClisCtx dbEntities = new ClisCtx()) {
                    string rtemp = Tool.ParseStr(row[9]);
                    Race raceInput = dbEntities.Races.FirstOrDefault(r => r.Name == rtemp);
                    Race = raceInput;
                    RaceId = raceInput != null ? raceInput.Id : ros;
                    string stemp = Tool.ParseStr(row[10]);
                    Sex sexInput = SexDb.FirstOrDefault(s => s.Name == stemp);
                    Sex = sexInput;
                    SexId = sexInput != null ? sexInput.Id : ss;
                    string btemp = Tool.ParseStr(row[11]);
                    Breeder breederInput = dbEntities.Breeders.FirstOrDefault(r => r.Name == btemp);
                    Breeder = breederInput;
                    BreederId = breederInput != null ? breederInput.Id : bros;
                    Sex male = SexDb.FirstOrDefault(s => s.Name == "M");
                    Sex female = SexDb.FirstOrDefault(s => s.Name == "F");
                    //Dad
                    string didtemp = Tool.ParseStr(row[2]);
                    Animal dadDb = QueryAll(dbEntities).FirstOrDefault(a => a.IdStr == didtemp);
                    Animal dadFile = string.IsNullOrWhiteSpace(didtemp) ? null : new Animal { IdStr = didtemp, Name = Tool.ParseStr(row[3]), Sex = male, SexId = male.Id };
                    HandleDad(dadDb, dadFile);
                    //Mom
                    string midtemp = Tool.ParseStr(row[4]);
                    Animal momDb = QueryAll(dbEntities).FirstOrDefault(a => a.IdStr == midtemp);
                    Animal momFile = string.IsNullOrWhiteSpace(midtemp) ? null : new Animal { IdStr = midtemp, Name = Tool.ParseStr(row[5]), Sex = female, SexId = female.Id };
                    // HandleMom must run before HandleMomDad, because HandleMomDad writes into the
                    // Mom it sets.
                    HandleMom(momDb, momFile);
                    //Mom's Dad
                    string msidtemp = Tool.ParseStr(row[6]);
                    Animal momSDb = QueryAll(dbEntities).FirstOrDefault(a => a.IdStr == msidtemp);
                    Animal momSFile = string.IsNullOrWhiteSpace(msidtemp) ? null : new Animal { IdStr = msidtemp, Name = Tool.ParseStr(row[7]), Sex = male, SexId = male.Id };
                    HandleMomDad(momSDb, momSFile);
                }
            }
            catch (Exception ex) {
                MessageBox.Show(ex.ToString());
            }
        }
        /// <summary>
        /// Layout: 0 IdStr, 1 race, 2 sex. Only these fields change; needs three entries.
        /// </summary>
        private void Step3(string[] row) {
            try {
                int? ros = null, ss = null;
                //UPDATE
                IdStr = Tool.ParseStr(row[0]);
                using (ClisCtx dbEntities = new ClisCtx()) {
                    string rtemp = Tool.ParseStr(row[1]);
                    Race raceInput = dbEntities.Races.FirstOrDefault(r => r.Name == rtemp);
                    Race = raceInput;
                    RaceId = raceInput != null ? raceInput.Id : ros;
                    string stemp = Tool.ParseStr(row[2]);
                    Sex sexInput = SexDb.FirstOrDefault(s => s.Name == stemp);
                    Sex = sexInput;
                    SexId = sexInput != null ? sexInput.Id : ss;
                }
            }
            catch (Exception ex) {
                MessageBox.Show(ex.ToString());
            }
        }
        #endregion
        /// <summary>
        /// Returns true when no stored animal has the same IdStr. QueryAll is called through a
        /// throwaway Animal instance, and the query runs in its own short-lived context.
        /// </summary>
        public bool IsNew() {
            using (ClisCtx dbEntities = new ClisCtx()) {
                Animal m = new Animal();
                IQueryable<Animal> qr = m.QueryAll(dbEntities).Where(a => a.IdStr == this.IdStr);
                if (qr.Count() == 0) return true;
                return false;
            }
        }
    }
}
