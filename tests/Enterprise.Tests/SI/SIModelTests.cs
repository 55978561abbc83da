/*
 * Unit tests on the SI model's Sample, Expertise and filter classes, each built in memory with no
 * database. The Sample tests set a few properties and read back the acceptance number, type,
 * client text and deadline text derived from them. The Expertise tests check its parent key and
 * the clearing of DNA results. The filter tests pass one record through Filter and compare kept or
 * dropped. The last test reaches Sample's private static FilterList by reflection and runs it on a
 * filter built without its constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using Prism.Commands;
using VELRATOR.ModelModuleProject.CMModel;
using VELRATOR.ModelModuleProject.CommonModel.DbData;
using VELRATOR.ModelModuleProject.SIModel;
using VELRATOR.ModelModuleProject.SpeciesIdentification;
using Xunit;

namespace Enterprise.Tests.SI
{
    public class SIModelTests
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so WpfOnMono.Install runs before each one.
        /// </summary>
        public SIModelTests() => WpfOnMono.Install();

        /// <summary>
        /// The current two-digit year is formatted into the inline cases, so the expected numbers
        /// follow the year the tests run in.
        /// </summary>
        private static readonly string Yy = DateTime.Now.ToString("yy");

        /// <summary>
        /// With the year filled in, "15" alone becomes "LGM/15/yy", an empty number or blank input
        /// gives "", a non-numeric number falls back to the earlier "7", and a full number with
        /// another year stays as typed.
        /// </summary>
        [Theory]
        [InlineData("LGM/15/{0}", "LGM/15/{0}")]
        [InlineData("15", "LGM/15/{0}")]
        [InlineData("LGM//{0}", "")]
        [InlineData("  ", "")]
        [InlineData("LGM/abc/{0}", "LGM/7/{0}")] // not a number: the number typed before stays
        [InlineData("LGM/15/20", "LGM/15/20")] // a stored number of an earlier year
        public void Sample_AcceptanceNumberIsKeptAsLgmNumberAndYear(string typed, string stored)
        {
            // The initializer sets a first number so the non-numeric case has one to fall back to;
            // only the next assignment is under test.
            var sample = new Sample { LGM = "7" };
            sample.LGM = string.Format(typed, Yy);
            Assert.Equal(string.Format(stored, Yy), sample.LGM);
        }

        /// <summary>
        /// Meat alone gives false, fodder alone gives true and both give null; State is checked on
        /// the same pattern, with StateOk taken from fodder and StateNotOk from meat.
        /// </summary>
        [Theory]
        [InlineData(true, false, false)]
        [InlineData(false, true, true)]
        [InlineData(true, true, null)]
        public void Sample_TypeFollowsTheMeatAndFodderBoxes(bool meat, bool fodder, bool? type)
        {
            var sample = new Sample { IsMeat = meat, IsFodder = fodder, StateOk = fodder, StateNotOk = meat };
            Assert.Equal(type, sample.Type);
            Assert.Equal(type, sample.State);
        }

        private static Sample WithClient(string expertiseInstitution, string customerInstitution, bool customer = true) => new Sample
        {
            Expertise = new Expertise
            {
                Institution = expertiseInstitution == null ? null : new Institution { ShortNamePL = expertiseInstitution },
                Customer = !customer ? null : new Person
                {
                    Name = "Jan", Surname = "Nowak",
                    Institution = customerInstitution == null ? null : new Institution { ShortNamePL = customerInstitution },
                },
            },
        };

        /// <summary>
        /// In the expected text "|" marks a line break: the customer's name, then the expertise
        /// institution, then the customer's institution only when it differs. A customer with no
        /// institution gives just the name line, and no customer gives just the expertise
        /// institution.
        /// </summary>
        [Theory]
        [InlineData("IW", "IW", true, "Jan Nowak|IW|")]
        [InlineData("IW", "UJ", true, "Jan Nowak|IW|UJ|")]
        [InlineData("IW", null, true, "Jan Nowak|")]
        [InlineData("IW", "UJ", false, "IW|")]
        public void Sample_ClientTextJoinsCustomerAndInstitutions(string expertiseInstitution, string customerInstitution, bool customer, string text)
        {
            var sample = WithClient(expertiseInstitution, customerInstitution, customer);
            Assert.Equal(text.Replace("|", Environment.NewLine), sample.Zleceniodawca);
        }

        [Fact]
        public void Sample_DeadlineCountsWholeDaysLeft_AndIsBlankWithoutATimeLimit()
        {
            var sample = new Sample
            {
                AcceptanceDate = DateTime.Now - TimeSpan.FromDays(12) - TimeSpan.FromHours(5),
                Expertise = new Expertise { MaxTimeSpan = new MaxTimeSpan { Span = TimeSpan.FromDays(30) } },
            };
            // Acceptance was 12 days and 5 hours ago against a 30-day limit, and the expected
            // count is 18.
            Assert.Equal("18 dni do terminu", sample.Deadline);
            sample.Expertise.MaxTimeSpan = null;
            Assert.Equal("", sample.Deadline);
        }

        [Fact]
        public void Expertise_ParentDbIdSetsItsOwnKeyNotTheSamples()
        {
            var sample = new Sample { SampleId = 3 };
            var expertise = new Expertise { Sample = sample };
            expertise.ParentDbId = 7;
            Assert.Equal(7, expertise.SampleId);
            Assert.Equal(3, sample.SampleId);
        }

        [Fact]
        public void Expertise_ResultsOfSpeciesNotOrderedAreCleared()
        {
            var expertise = new Expertise
            {
                OrderedDNA = new OrderedDNA { Cattle = true, Horse = true },
                ResultDNA = new ResultDNA { Cattle = true, Horse = false, Pig = true, Dog = false },
            };
            // Cattle and Horse were ordered and keep their results; Pig and Dog were not, so both
            // become null, Pig's true included.
            Expertise.DNAOrderedResultRelationship(expertise);
            var r = expertise.ResultDNA;
            Assert.Equal(new bool?[] { true, false, null, null }, new[] { r.Cattle, r.Horse, r.Pig, r.Dog });
        }

        /// <summary>
        /// Against an expertise issued on 2021-03-01, the customer name match is case-sensitive, an
        /// issued-before date in June keeps it and an issued-after date in June drops it.
        /// </summary>
        [Theory]
        [InlineData("Jan", "", "", true)]
        [InlineData("jan", "", "", false)]
        [InlineData("", "2021-06-01", "", true)]
        [InlineData("", "", "2021-06-01", false)]
        public void ExpertiseFilter_KeepsExpertisesMatchingEveryCriterion(string customer, string issuedBefore, string issuedAfter, bool kept)
        {
            var filter = new ExpertiseFilter { CustomerF = customer, IssuedDateFLess = issuedBefore, IssuedDateFGreater = issuedAfter };
            Assert.Equal(kept, filter.Filter(new Expertise { Customer = new Person { Name = "Jan" }, IssuedDate = new DateTime(2021, 3, 1) }));
            // A criterion on a related record the expertise lacks hides it.
            Assert.Equal(kept && customer == "", filter.Filter(new Expertise { IssuedDate = new DateTime(2021, 3, 1) }));
        }

        /// <summary>
        /// Against SampleId 7, equal 7 keeps and 8 drops, the range 6 to 8 keeps, and less-than 7
        /// drops, so that bound excludes the value itself.
        /// </summary>
        [Theory]
        [InlineData("7", "", "", true)]
        [InlineData("8", "", "", false)]
        [InlineData("", "8", "6", true)]
        [InlineData("", "7", "", false)]
        public void ExpertiseFilter_KeepsExpertisesByTheirNumber(string equal, string less, string greater, bool kept)
        {
            var filter = new ExpertiseFilter { NrFEqual = equal, NrFLess = less, NrFGreater = greater };
            Assert.Equal(kept, filter.Filter(new Expertise { SampleId = 7 }));
        }

        [Theory]
        [InlineData("15", "", true)]
        [InlineData("16", "", false)]
        [InlineData("", "K-2", false)]
        public void SampleFilter_ReadsTheAcceptanceNumberAndTheCustomersMarking(string lgm, string marking, bool kept)
        {
            // LGMF "15" matches the sample's LGM, while the marking "K-2" does not match its
            // CustomerId "K-1".
            var filter = new SampleFilter { LGMF = lgm, CustomerNotesF = marking };
            Assert.Equal(kept, filter.Filter(new Sample { LGM = "15", CustomerId = "K-1", Norm = new Norm { Name = "N" } }));
        }

        [Fact]
        public void Sample_UnsentRangeKeepsSamplesWhoseDeadlineFallsBetweenFromAndTo()
        {
            // FilterQueryForMaster applies this to the page it read from the database.
            Sample Due(int id, int days) => new Sample
            {
                SampleId = id, AcceptanceDate = new DateTime(2024, 1, 1),
                Expertise = new Expertise { MaxTimeSpan = new MaxTimeSpan { Span = TimeSpan.FromDays(days) } },
            };
            // SISampleFilter2's constructor refreshes the grids through WPF's dispatcher, which
            // Mono lacks: the filter is set up field by field as its dialog leaves it.
            var filter = (SISampleFilter2)FormatterServices.GetUninitializedObject(typeof(SISampleFilter2));
            // The skipped constructor leaves RunFilter unset, so it gets a command that does
            // nothing.
            filter.RunFilter = new DelegateCommand(() => { });
            filter.OptionsDatesGroup = false; // the dates radio
            filter.Send = false;              // unsent
            filter.FromFilterDate = new DateTime(2024, 1, 10);
            filter.ToFilterDate = new DateTime(2024, 1, 20);
            var filterList = typeof(Sample).GetMethod("FilterList", BindingFlags.NonPublic | BindingFlags.Static);

            // Adding the 5, 14 and 30 day limits to 1 January gives 6, 15 and 31 January; only the
            // 15th lies between the From and To dates, so only sample 2 is kept.
            var kept = (List<Sample>)filterList.Invoke(null, new object[] { filter, new List<Sample> { Due(1, 5), Due(2, 14), Due(3, 30) } });

            Assert.Equal(new[] { 2 }, kept.Select(s => s.SampleId));
        }
    }
}
