/*
 * Saves the wizard's imported samples to the database and reports how many were inserted and
 * updated. PrepareForNext starts PrepareModel without awaiting it. PrepareModel marks the business
 * object busy, runs PersistSamples, writes a summary and sets done to 1 so IsValid returns true.
 * PersistSamples branches on ImportStep: step 2 updates only isolation-related values, while any
 * other step inserts new samples and then fully overwrites existing ones. Both branches then apply
 * the on-demand updates the user chose to save. Statuses are recalculated afterwards in a second
 * context, and each saved record is logged to both the database and the logger.
 */
using System;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using VELRATOR.GraphicsModuleProject.Wpf.Wizard.Models;
using VELRATOR.IOModuleProject;
using VELRATOR.ModelModuleProject.CommonModel.DbData;
using VELRATOR.ToolModuleProject;

namespace VELRATOR.ModelModuleProject.ClisModel.ClisWizardModel
{
  public class SampleSavePageViewModel : WizardStepViewModelBase<ClisWizardModel>
  {
    /// <summary>
    /// Running counts shown in the save summary.
    /// </summary>
    private int inserted;
    private int updated;
    /// <summary>
    /// Stays at -1 until a save run finishes and becomes 1 only after success.
    /// </summary>
    private int done;

    public SampleSavePageViewModel(ClisWizardModel model)
      : base(model)
    {
      ResetCounters();
    }

    private void ResetCounters()
    {
      // A failed run never reaches the assignment to 1, so IsValid stays false.
      done = -1;
      inserted = 0; updated = 0;
    }

    /// <summary>
    /// This method is async void and nobody awaits it, so every exception must be caught here. On
    /// failure, the summary is not written and done stays -1.
    /// </summary>
    private async void PrepareModel()
    {
      try
      {
        DisplayName = "Saving samples in database";
        ResetCounters();
        BusinessObject.IsBusy = true;
        await PersistSamples();
        // {0} is the line break. For example, 3 inserted and 5 updated gives "3 samples inserted",
        // a new line, then "5 samples updated".
        BusinessObject.SaveSummary = string.Format("{1} samples inserted{0}{2} samples updated", Environment.NewLine, inserted, updated); ;
        done = 1;
        InvalidateCommandsOnUI();
        BusinessObject.IsBusy = false;
      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.ToString());
        BusinessObject.SaveErrors.Add(ex.ToString());
        BusinessObject.IsBusy = false;
      }
    }

    private async Task PersistSamples()
    {
      IDbService dal = new DbService();
      using (var ctxImport = new ClisCtx())
      {
        if (BusinessObject.ImportStep == 2)
        {
          await UpdateOnStep2(dal, ctxImport);
          await ConditionalUpdate(dal, ctxImport);
        }
        else
        {
          await New(dal, ctxImport);
          await Update(dal, ctxImport);
          await ConditionalUpdate(dal, ctxImport);
        }
      }
      // Status calculation uses a fresh context after the import context has been disposed.
      using (var ctxCalc = new ClisCtx())
      {
        await Sample.CalcStatus(dal, ctxCalc, BusinessObject.Samples);
        await Sample.CalcStatus(dal, ctxCalc, BusinessObject.SamplesToUpdate);
        await Sample.CalcStatusCond(dal, ctxCalc, BusinessObject.SamplesToUpdateOnDemand);
      }
    }

    private async Task ConditionalUpdate(IDbService dal, ClisCtx ctx)
    {
      foreach (UpdateDecision<Sample> item in BusinessObject.SamplesToUpdateOnDemand)
      {
        // Only decisions the user marked for saving are applied.
        if (item.Save)
        {
          ResetNavigational(item.FromFile);
          SetParentId(item.FromFile);
          // Finds the stored row by LabNr, then copies the file's values onto that entity before
          // updating it.
          Sample qry = await ctx.Samples.FirstOrDefaultAsync(a => a.LabNr == item.FromFile.LabNr);
          var newItem = qry;
          ReplaceValues(item.FromFile, newItem);
          await dal.UpdateAsync(newItem, ctx);
          await Loging.LogDbAsync<Sample, RecordLog>(dal, ctx, newItem, "CU");
          Loging.Log(Animal.Logger, "Sample CU", newItem);
          updated++;
        }
      }
    }

    private async Task Update(IDbService dal, ClisCtx ctx)
    {
      foreach (Sample item in BusinessObject.SamplesToUpdate)
      {
        ResetNavigational(item);
        SetParentId(item);
        Sample qry = await ctx.Samples.FirstOrDefaultAsync(a => a.LabNr == item.LabNr);
        var newItem = qry;
        ReplaceValues(item, newItem);
        await dal.UpdateAsync(newItem, ctx);
        await Loging.LogDbAsync<Sample, RecordLog>(dal, ctx, newItem, "U");
        Loging.Log(Animal.Logger, "Sample U", newItem);
        updated++;
      }
    }

    private async Task UpdateOnStep2(IDbService dal, ClisCtx ctx)
    {
      foreach (Sample item in BusinessObject.SamplesToUpdate)
      {
        ResetNavigational(item);
        SetParentId(item);
        Sample qry = await ctx.Samples.FirstOrDefaultAsync(a => a.LabNr == item.LabNr);
        var newItem = qry;
        // Copies only the isolation date, concentration and nr260280, plus the sample type when
        // the stored one is empty.
        UpdateValuesOnStep2(item, newItem);
        await dal.UpdateAsync(newItem, ctx);
        await Loging.LogDbAsync<Sample, RecordLog>(dal, ctx, newItem, "U");
        Loging.Log(Animal.Logger, "Sample U", newItem);
        updated++;
      }
    }

    private async Task New(IDbService dal, ClisCtx ctx)
    {
      foreach (Sample item in BusinessObject.Samples)
      {
        ResetNavigational(item);
        SetParentId(item);
        await dal.InsertAsync(item, ctx);
        await Loging.LogDbAsync<Sample, RecordLog>(dal, ctx, item, "I");
        Loging.Log(Animal.Logger, "Sample I", item);
        inserted++;
      }
    }

    private static void ReplaceValues(Sample item, Sample itemDb)
    {
      itemDb.LabNr = item.LabNr;
      itemDb.Nr = item.Nr;

      itemDb.SampleTypeId = item.SampleTypeId;

      itemDb.QuantityId = item.QuantityId;
      itemDb.IzolatQuantityId = item.IzolatQuantityId;

      itemDb.CollectionDate = item.CollectionDate;
      itemDb.AdmissionDate = item.AdmissionDate;
      itemDb.DeadlineDate = item.DeadlineDate;

      itemDb.DNAConcentration = item.DNAConcentration;
      itemDb.Note = item.Note;
    }

    private static void UpdateValuesOnStep2(Sample item, Sample itemDb)
    {
      itemDb.IsolationDate = item.IsolationDate;
      itemDb.DNAConcentration = item.DNAConcentration;
      itemDb.nr260280 = item.nr260280;
      // For example, if the stored type is null and the file has 4, the type becomes 4. If the
      // stored type is 2 and the file has 4, it stays 2.
      if (!itemDb.SampleTypeId.HasValue && item.SampleTypeId.HasValue)
        itemDb.SampleTypeId = item.SampleTypeId;
    }

    /// <summary>
    /// Clears the navigation objects before saving so that only the id fields carry the links.
    /// </summary>
    private void ResetNavigational(Sample item)
    {
      item.SampleType = null;
      item.Quantity = null;
      item.IzolatQuantity = null;
    }

    /// <summary>
    /// Swaps the Animal object for the Id of the database animal with the same IdStr, looked up in
    /// its own context. No match gives AnimalId 0. A null Animal leaves AnimalId unchanged.
    /// </summary>
    private void SetParentId(Sample item)
    {
      if (item.Animal != null)
      {
        using (var ctx = new ClisCtx())
        {
          var qry = new Animal().QueryAll(ctx);
          Animal qryFirst = qry.FirstOrDefault(a => a.IdStr == item.Animal.IdStr);
          item.Animal = null;
          item.AnimalId = qryFirst == null ? 0 : qryFirst.Id;
        }
      }
    }

    /// <summary>
    /// Returns true only after a successful save run.
    /// </summary>
    public override bool IsValid()
    {
      bool result = false;
      result = done == 1;
      return result;
    }

    public override void PrepareForNext()
    {
      PrepareModel();
    }

    /// <summary>
    /// Going back needs no preparation from this step.
    /// </summary>
    public override void PrepareForPrevious()
    {
    }
  }
}
