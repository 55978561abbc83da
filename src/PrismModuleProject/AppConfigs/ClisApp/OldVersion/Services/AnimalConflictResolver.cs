/*
 * Merges an imported animal into its stored duplicate field by field, then optionally adds a new
 * sample for it. ResolveConflict walks each duplicate's Conflict flags by position and calls both
 * a plain-field method and an entity method for each position. Positions 0 to 8 are each handled
 * by exactly one of the two switches, and any other position by neither. All lookups and saves
 * share the one context opened in ResolveConflict.
 */
using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services
{
	public class AnimalConflictResolver : IAnimalConflictResolver
	{

		private ISampleModelService sampleModelService;
		private ITestModelService testModelService;

		public AnimalConflictResolver(ISampleModelService sampleModelService, ITestModelService testModelService)
		{
			this.sampleModelService = sampleModelService;
			this.testModelService = testModelService;
		}


		public void ResolveConflict(ObservableCollection<ModifiedAnimalDuplicate> modifiedAnimalDuplicate)
		{
			using (ClisCtx dbCtx = new ClisCtx())
			{
				foreach (ModifiedAnimalDuplicate duplicate in modifiedAnimalDuplicate)
				{
					// i always equals j, and it indexes Edit, so Edit needs an entry at every
					// position whose Conflict flag is true.
					int i = 0;
					bool[] dbRequest = duplicate.Conflict;
					for (int j = 0; j < dbRequest.Length; j++)
					{
						// A true flag replaces the stored value only when Edit is also true at
						// that position; a false flag only fills values missing from the stored
						// record.
						if (dbRequest[j])
						{
							if (duplicate.Edit[i])
							{
								OverrideDbField(duplicate, i);
								OverrideDbDictionary(duplicate, i, dbCtx);
							}
						}
						else {
							FillEmptyDbField(duplicate, i);
							FillEmptyDbDictionary(duplicate, i, dbCtx);
						}
						i++;
					}
					// AddNewSample calls SaveChanges on the same context, so whatever that context
					// already tracks is written at that point, before the final save below.
					if (duplicate.NewSample)
					{
						AddNewSample(duplicate,dbCtx);
					}

				}

				dbCtx.SaveChanges();
			}
		}

		/// <summary>
		/// Copies at positions 0, 1 and 5 to 8 only when the stored value is null or empty and the
		/// imported one is not; e.g. stored Name null and imported "abc" gives "abc", while a
		/// stored "xyz" stays.
		/// </summary>
		private void FillEmptyDbField(ModifiedAnimalDuplicate duplicate, int i)
		{
			switch (i)
			{
				case 0:
					if (String.IsNullOrEmpty(duplicate.AnimalInDb.Name) && !String.IsNullOrEmpty(duplicate.Animal.Name))
					{
						duplicate.AnimalInDb.Name = duplicate.Animal.Name;
					}
					break;

				case 1:
					if (!duplicate.AnimalInDb.DateOfBirth.HasValue && duplicate.Animal.DateOfBirth.HasValue)
					{
						duplicate.AnimalInDb.DateOfBirth = duplicate.Animal.DateOfBirth;
					}
					break;

				case 5:
					if (String.IsNullOrEmpty(duplicate.AnimalInDb.BloodTypeTestNr) && !String.IsNullOrEmpty(duplicate.Animal.BloodTypeTestNr))
					{
						duplicate.AnimalInDb.BloodTypeTestNr = duplicate.Animal.BloodTypeTestNr;
					}
					break;

				case 6:
					if (!duplicate.AnimalInDb.Embriotransfer.HasValue && duplicate.Animal.Embriotransfer.HasValue)
					{
						duplicate.AnimalInDb.Embriotransfer = duplicate.Animal.Embriotransfer;
					}
					break;
				case 7:
					if (!duplicate.AnimalInDb.IsOriginOnPaper.HasValue && duplicate.Animal.IsOriginOnPaper.HasValue)
					{
						duplicate.AnimalInDb.IsOriginOnPaper = duplicate.Animal.IsOriginOnPaper;
					}
					break;
				case 8:
					if (!duplicate.AnimalInDb.IsTwin.HasValue && duplicate.Animal.IsTwin.HasValue)
					{
						duplicate.AnimalInDb.IsTwin = duplicate.Animal.IsTwin;
					}
					break;
			}
		}

		/// <summary>
		/// The stored reference is set to this context's own entity whose Name matches the imported
		/// one, not to the imported object; if no name matches, FirstOrDefault returns null and the
		/// gap stays empty.
		/// </summary>
		private void FillEmptyDbDictionary(ModifiedAnimalDuplicate duplicate,int i, ClisCtx dbCtx)
		{
			switch (i)
			{
				case 2:
					if (duplicate.AnimalInDb.Sex == null && duplicate.Animal.Sex != null)
					{
						duplicate.AnimalInDb.Sex = dbCtx.Sexes.FirstOrDefault(s=>s.Name == duplicate.Animal.Sex.Name);
					}
					break;
				case 3:
					if (duplicate.AnimalInDb.Race == null && duplicate.Animal.Race != null)
					{
						duplicate.AnimalInDb.Race = dbCtx.Races.FirstOrDefault(s => s.Name == duplicate.Animal.Race.Name);
					}
					break;
				case 4:
					if (duplicate.AnimalInDb.Breeder == null && duplicate.Animal.Breeder != null)
					{
						duplicate.AnimalInDb.Breeder = dbCtx.Breeders.FirstOrDefault(s => s.Name == duplicate.Animal.Breeder.Name);
					}
					break;

			}
		}


		/// <summary>
		/// Replaces positions 0, 1 and 5 to 8 unconditionally, so an imported null or empty value
		/// clears the stored one.
		/// </summary>
		private void OverrideDbField(ModifiedAnimalDuplicate duplicate, int i)
		{
			switch (i)
			{
				case 0:
					duplicate.AnimalInDb.Name = duplicate.Animal.Name;
					break;

				case 1:
					duplicate.AnimalInDb.DateOfBirth = duplicate.Animal.DateOfBirth;
					break;

				case 5:
					duplicate.AnimalInDb.BloodTypeTestNr = duplicate.Animal.BloodTypeTestNr;
					break;

				case 6:
					duplicate.AnimalInDb.Embriotransfer = duplicate.Animal.Embriotransfer;
					break;
				case 7:
					duplicate.AnimalInDb.IsOriginOnPaper = duplicate.Animal.IsOriginOnPaper;
					break;
				case 8:
					duplicate.AnimalInDb.IsTwin = duplicate.Animal.IsTwin;
					break;
			}
		}

		/// <summary>
		/// Overwrites unconditionally; an imported Sex, Race or Breeder that is null clears the
		/// stored one.
		/// </summary>
		private void OverrideDbDictionary(ModifiedAnimalDuplicate duplicate, int i, ClisCtx dbCtx)
		{
			switch (i)
			{
				case 2:
					duplicate.AnimalInDb.Sex = duplicate.Animal.Sex == null ? null : dbCtx.Sexes.FirstOrDefault(s => s.Name == duplicate.Animal.Sex.Name);
					break;
				case 3:
					duplicate.AnimalInDb.Race = duplicate.Animal.Race == null ? null : dbCtx.Races.FirstOrDefault(s => s.Name == duplicate.Animal.Race.Name);
					break;
				case 4:
					duplicate.AnimalInDb.Breeder = duplicate.Animal.Breeder == null ? null : dbCtx.Breeders.FirstOrDefault(s => s.Name == duplicate.Animal.Breeder.Name);
					break;

			}
		}

		/// <summary>
		/// Links the sample to the stored animal found by the imported IdStr, through both AnimalId
		/// and the navigation property, stamps local time, and sets the status named by
		/// Sample.Headers.Status.NewSample.
		/// </summary>
		private void AddNewSample(ModifiedAnimalDuplicate duplicate, ClisCtx dbCtx)
		{
			Sample sample = new Sample();
			sample.IdString();
			
			Animal animal = dbCtx.Animals.FirstOrDefault(a => a.IdStr == duplicate.Animal.IdStr);
			sample.AnimalId = animal.Id;
			sample.Animal = animal;

			sample.AdmissionDate = DateTime.Now;
			sample.SampleStatus = dbCtx.SampleStatuses.FirstOrDefault(s => s.Name == Sample.Headers.Status.NewSample);
			dbCtx.Samples.Add(sample);

			dbCtx.SaveChanges();
		}
	}
}
