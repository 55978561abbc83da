/*
 * Inserts one linked set of demo records into an empty species-identification database: two
 * addresses, an institution, a person, a note, a sample, and an expertise with its DNA order and
 * result. GenerateTestData skips the work when any Sample row exists, so a second call adds
 * nothing. GenDataSet saves after each record, so the keys it reads from earlier records hold
 * their saved values. It needs the locality, country and province rows that CommonModelInitializer
 * loads from CSV.
 */
using VELRATOR.ModelModuleProject.CommonModel.DbData;
using System;
using System.Linq;
using System.Windows;

namespace VELRATOR.ModelModuleProject.SpeciesIdentification
{
    /// <summary>
    /// Ta klasa generuje testowe dane bezpośrednio do bazy
    /// i może nie działać w przyszłości. Należy przeczytać
    /// o zasadach przygotowywania testowych danych i dostosować
    /// to repozytorium. Póki co, uważać na działanie, chwilowe działania
    /// z błędami można wykrywać ręcznie.
    /// </summary>

    public static class TestData
    {
        public static void GenerateTestData()
        {
            try
            {
                using (var ctx = new SICtx())
                {
                    var count = ctx.Sample.Count();

                    if (count == 0)
                    {
                        GenDataSet(ctx);
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure, including a missing lookup row, is shown in a message box and not
                // rethrown, and records saved before the failure stay in the database.
                MessageBox.Show(e.ToString());
            }
        }

        private static void GenDataSet(SICtx ctx)
        {
            // Each lookup here expects exactly one matching row: no match makes the .Id read throw
            // NullReferenceException, and more than one makes SingleOrDefault throw
            // InvalidOperationException.
            var addr = new Address
            {
                Street      = "Lipowa",
                BuildingNr  = 1,
                PostalCode  = "00-001",
                LocalityId  = ctx.Locality.SingleOrDefault(c => c.Name == "BALICE").Id,
                CountryId   = ctx.Country.SingleOrDefault(c => c.Alpha2Code == "PL").Id,
                ProvinceId  = ctx.Province.SingleOrDefault(c => c.Name == "MAŁOPOLSKIE").Id,
                PhoneNr     = "+48 00 000 00 01, 00 000 00 02",
                FaxNr       = "+48 0-00 000 00 03",
                Email       = "lab@institute.example",
                WWW         = "www.institute.example"
            };


            ctx.Address.Add(addr);
            // Saving now lets addr2 and the institution below read addr.Id as it stands after the
            // insert.
            ctx.SaveChanges();


            // The second address points its CorrespondenceId at the first address.
            var addr2 = new Address

            {
                Street = "Polna",
                BuildingNr = 2,
                PostalCode = "00-002",
                LocalityId = ctx.Locality.SingleOrDefault(c => c.Name == "KRAKÓW").Id,
                CountryId = ctx.Country.SingleOrDefault(c => c.Alpha2Code == "PL").Id,
                ProvinceId = ctx.Province.SingleOrDefault(c => c.Name == "MAŁOPOLSKIE").Id,
                PhoneNr = "+48 0-00 000 00 04",
                FaxNr = "+48 0-00 000 00 05",
                Email = "",
                WWW = "",
                CorrespondenceId = addr.Id
            };

            ctx.Address.Add(addr2);
            ctx.SaveChanges();


            var inst = new Institution()

            {
                 AddressId  = addr.Id,
                 NamePL     = "JEDNOSTKA TESTOWA" + Environment.NewLine + 
                              "ODDZIAŁ PRZYKŁADOWY" + Environment.NewLine + 
                              "Pracownia Przykładowa",

                ShortNamePL = "JT-OP Testowo",
                NameEn      = "SAMPLE TESTING UNIT" + Environment.NewLine +
                              "Example Laboratory"
            };

            ctx.Institution.Add(inst);
            ctx.SaveChanges();
            

            // FirstOrDefault on Person.TitleDb returns null when no title has NameEn "MScEng", and
            // reading its Id then throws.
            var person = new Person()

            {
                Name = "dev1",
                Surname = "dev1",
                InstitutionId = inst.Id,
                TitleId = Person.TitleDb.FirstOrDefault(s => s.NameEn == "MScEng").Id,
                DORTETIXName = "test.user"
            };

            ctx.Person.Add(person);
            ctx.SaveChanges();


            var note = new Note()

            {
                Name = "uwaga1",
                Text = "uwaga1 treść"
            };

            ctx.Note.Add(note);
            ctx.SaveChanges();


            // SampleId is set by hand to 1, and the expertise below reuses this value as its
            // SampleId.
            var sample = new Sample()

            {
                SampleId            = 1,
                CustomerId          = "TESTLX0101",
                AcceptanceDate      = DateTime.Today.Subtract(new TimeSpan(50)),
                PreparationDate     = DateTime.Today.Subtract(new TimeSpan(45)),
                LabTestDate         = DateTime.Today.Subtract(new TimeSpan(43)),
                IsFodder            = true,
                IsMeat              = false,
                StateOk             = true,
                StateNotOk          = false,
                ProtocolNr          = "TESTPL009922",
                NormId              = Sample.NormDb.FirstOrDefault(s => s.Name == "NormPL01").Id,
                SamplerId           = person.PersonId
            };


            ctx.Sample.Add(sample);
            ctx.SaveChanges();


            // The DNA order and result are never added to a set on their own; they are inserted
            // with the expertise through its navigation properties when it is saved.
            var orderedDNA = new OrderedDNA()

            {
                Cattle = true,
                Cat = true
            };


            var resultDNA = new ResultDNA()

            {
                Cattle = true,
                Cat    = true
            };


            // Throws if no max time span is named "20 dni".
            var maxid = Expertise.MaxTimeSpanDb.FirstOrDefault(s => s.Name == "20 dni").Id;


            // One person fills the customer, authorized and executor roles.
            var expertise = new Expertise()

            {
                OrderDate           = DateTime.Today.Subtract(new TimeSpan(55)),
                IssuedDate          = DateTime.Today.Subtract(new TimeSpan(40)),
                MaxTimeSpanId       = maxid,
                CustomerId          = person.PersonId,
                AuthorizedId        = person.PersonId,
                ExecutorId          = person.PersonId,
                InstitutionId       = inst.Id,
                OrderedDNA          = orderedDNA,
                ResultDNA           = resultDNA,
                NoteId              = note.Id,
                SampleId            = sample.SampleId
            };


            ctx.Expertise.Add(expertise);
            ctx.SaveChanges();

            // Once everything is saved, this runs the first entry of Sample.Commands2 with a null
            // parameter, and an empty list makes the index throw.
            Sample.Commands2[0].Command.Execute(null);
        }
    }
}
