/*
 * Filters items read from a file against lists of known items, matching by ReadIdStr with linear
 * searches. CompileDuplicatedData keeps only file items that have no duplicate.
 */
using System.Collections.Generic;
using System.Linq;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services
{
   public class CompileDataService<T> : ICompileDataService<T> where T : ILabTypes<T>
   {
      #region public members
      public List<T> CompileDuplicatedData(List<T> fileData, List<T> duplicates)
      {
         List<T> compiledData = new List<T>();
         foreach (var fileItem in fileData)
         {
            T duplicatedItem = duplicates.FirstOrDefault(d => d.ReadIdStr == fileItem.ReadIdStr);
            if (duplicatedItem == null)
            {
               compiledData.Add(fileItem);
            }
         }
         return compiledData;
      }
      /// <summary>
      /// Keeps file items found in none of the three lists and replaces an item with its
      /// modifiedToSave version when one exists. Items found only in duplicates or modified are
      /// dropped. Example: fileData A,B,C,D with duplicates A, modified D and modifiedToSave C'
      /// gives B, C'.
      /// </summary>
      public List<T> CompileDuplicatedOrModifiedData(List<T> fileData,
         List<T> duplicates, List<T> modified, List<T> modifiedToSave)
      {
         List<T> compiledData = new List<T>();
         foreach (var fileItem in fileData)
         {
            T duplicatedItem = duplicates.FirstOrDefault(d => d.ReadIdStr == fileItem.ReadIdStr);
            T modifiedItem = modified.FirstOrDefault(m => m.ReadIdStr == fileItem.ReadIdStr);
            T modifiedItemToSave = modifiedToSave.FirstOrDefault(m => m.ReadIdStr == fileItem.ReadIdStr);
            if (duplicatedItem == null && modifiedItem == null && modifiedItemToSave == null)
            {
               compiledData.Add(fileItem);
            }
            else if (modifiedItemToSave!= null)
            {
               compiledData.Add(modifiedItemToSave);
            }
         }
         return compiledData;
      } 
      #endregion
   }
}
