/*
 * Runs a one-item-at-a-time delete confirmation loop over a list supplied by a subclass.
 * DeleteList builds a dynamic view model that holds a Confirmation (Title and the list), a popup
 * callback and a null FinishCallback, then hands it to the subclass's PopUpDecisionView. When the
 * popup returns, the callback takes the first item off the list and deletes it if it was confirmed
 * and passes ValidateConstraints. It then reopens the popup for the remaining items, or invokes
 * FinishCallback once none are left.
 */
using Prism.Events;
using Prism.Interactivity.InteractionRequest;
using System;
using System.Linq;
using VELRATOR.ServicesModuleProject.Interfaces;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
using System.Collections.Generic;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services
{
    ///<summary>
    ///     Shows item- deletion confirmation popup. Asks user if he is sure he wants to delete one or all selected items.
    ///     Based on user response deletes items.
    ///</summary>
    public abstract class DeleteDialogGenericService<T> : IDeleteDialogsService where T : class
    {
        protected IMultiSelectionService collectiveSelService;
        protected IEventAggregator eventAggregator;
        IDatabaseOperationService<T> dbOperationService;
        ISharedScaffoldingService sharedService;

        protected abstract List<T> GetListToDelete();
        protected abstract void PopUpDecisionView(dynamic viewModel);

        /// <summary>
        /// Backs FinishCallback, which runs only after the last item has been decided; the animal
        /// subclass sets it on a sample service to resume the animal popup afterwards.
        /// </summary>
        private Action cas;
            public Action FinishCallback { get => cas; set => cas = value; }
        private string cat;
            public string Title { get => cat; set => cat = value; }      

        public DeleteDialogGenericService(IEventAggregator eventAggregator, IMultiSelectionService collectiveSelService,
            IDatabaseOperationService<T> dbOperationService, ISharedScaffoldingService sharedService)
        {
            this.collectiveSelService = collectiveSelService;
            this.eventAggregator = eventAggregator;
            this.dbOperationService = dbOperationService;
            this.sharedService = sharedService;
        }

        /// <summary>
        /// The default accepts every record. An override returning false skips that record's
        /// deletion, but the loop still moves on to the next item.
        /// </summary>
        protected virtual bool ValidateConstraints(T record)
        {
            return true;
        }

        public void DeleteList()
        {
            var list = GetListToDelete();

            // A null or empty list shows no popup, and FinishCallback is not invoked on this path.
            if (IsToDecideNext(list))
            {
                dynamic viewModel = CreatePopUpViewModel(list);
                PopUpDecisionView(viewModel);
            }
        }

        private dynamic CreatePopUpViewModel(List<T> list)
        {
            dynamic viewModel = new System.Dynamic.ExpandoObject();
            viewModel.Confirmation = new Confirmation {Title = Title, Content = list};
            viewModel.PopupCallback = CallBackFromPopUp();
            // The shell's handler (ClisMainModule) reads FinishCallback too; none replaces the callback.
            viewModel.FinishCallback = null;
            return viewModel;
        }

        private Action<IConfirmation> CallBackFromPopUp()
        {
            return (returned) => sharedService.TryCatch_Timer(() =>
            {
                int count;
                T test;

                // Example: with Content [a, b, c], a is removed and returned in test, and [b, c]
                // is left (count 2) for the next popup.
                List<T> list = RemoveDecidedItemFromList(returned, out test, out count);
                if (IsToDelete(returned, test))                
                {
                    Delete(test);
                }

                // Ends after the last item: [c] becomes [], which triggers FinishCallback.
                if (IsToDecideNext(list))
                {
                    dynamic viewModel = CreatePopUpViewModel(list);
                    PopUpDecisionView(viewModel);
                }
                else
                {
                    if (FinishCallback != null) FinishCallback();
                }
            }, "CallBackFromPopUp");          
        }

        private List<T> RemoveDecidedItemFromList(IConfirmation returned, out T test, out int count)
        {
            List<T> list = (List<T>)returned.Content;
            T item = list.FirstOrDefault();
            // Removing from the list taken from Content shrinks the list that the next popup is
            // built from.
            list.Remove(item);
            test = item;
            count = list.Count;
            return list;
        }

        private bool IsToDelete(IConfirmation returned, T item)
        {
            // A cancelled confirmation or a null item (from an empty list) is not deleted, and the
            // loop continues.
            return returned != null && returned.Confirmed && item != null && ValidateConstraints(item);
        }

        /// <summary>
        /// Takes ICollection so the subclass can test other lists too, such as a ToList of an
        /// animal's samples.
        /// </summary>
        protected bool IsToDecideNext(System.Collections.ICollection list)
        {
            return list != null && list.Count > 0;
        }


        private void Delete(T item)
        {
            dbOperationService.DeleteRecord(item);
        }

    }


}
