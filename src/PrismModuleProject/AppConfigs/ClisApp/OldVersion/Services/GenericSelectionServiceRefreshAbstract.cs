/*
 * Fills a model service's child and grandchild collections from the current selection,
 * implementing the refresh hooks the selection base class calls on changes. A parent change clears
 * and reloads the children, then loads grandchildren of the first child, or of the parent itself
 * when it has no children. A child change loads grandchildren of the selected child, falling back
 * to the first-child path when none is selected. The First* methods turn the ids saved by
 * SaveSelection into predicates and search the currently loaded collections.
 */
using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
using VELRATOR.ServicesModuleProject.Interfaces;
using Prism.Mvvm;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services
{
    public abstract class GenericSelectionServiceRefreshAbstract<P, S, T> : GenericSelectionServiceAbstract<P, S, T> where P : class where S : class where T : class
    {
        /// <summary>
        /// Owns the Collection, Child and GrandChild lists that the refresh methods rewrite and the
        /// First* methods search.
        /// </summary>
        private IGenericModelService<P, S, T> model;

        /// <summary>
        /// Initialize the selection service with its model service.
        /// </summary>
        /// <param name="model">Input is a model service.</param>
        public GenericSelectionServiceRefreshAbstract(IGenericModelService<P, S, T> model, ISharedScaffoldingService sharedScaffoldingService) : base(sharedScaffoldingService)
        {
            this.model = model;
        }

        #region Refresh Child and GrandChild Collections

        /// <summary>
        /// Refresh Child collection if Parent is slelected. 
        /// </summary>
        void Refresh_Child_On_Parent_Selection()
        {
            // Clearing happens before the null check, so deselecting the parent leaves an empty
            // child list.
            model.Child.Clear();

            //Check Parent Selection
            if (SelectedParent == null) return;

            List<S> childs = GenericModel.ObjectChildren<P, S>(SelectedParent);

            if (childs == null) return;

            foreach (var child in childs)
            {
                model.Child.Add(child);
            }
        }

        /// <summary>
        /// Refresh GrandChild collection if Child is slelected. 
        /// </summary>
        void Refresh_GrandChild_On_Child_Selection()
        {
            model.GrandChild.Clear();

            //Check Child Selection
            if (SelectedChild == null)
            {
                // With no child selected, grandchildren are taken from the first entry in the
                // child list. For example, children [c1, c2] with none selected show c1's
                // grandchildren.
                Refresh_GrandChild_From_Child_Collection();
            }

            //if Child has been selected - also Parent are selected
            else
            {
                // Reached only when a child is selected; the parent is passed along with it.
                List<T> grandchildes = GenericModel.GrandChildren<P, S, T>(SelectedParent, SelectedChild);

                if (grandchildes == null) return;

                foreach (var grandchild in grandchildes)
                {
                    model.GrandChild.Add(grandchild);
                }
            }
        }


        void Refresh_GrandChild_From_Child_Collection()
        {
            // Clears again because RefreshChild calls this directly, without going through the
            // caller that clears first.
            model.GrandChild.Clear();

            if (model.Child.Count == 0)
            {
                // An empty child list makes the parent's own grandchildren the source, so the
                // grandchild list is not left empty just because the parent has no children.
                Refresh_GrandChild_From_Parent_Collection();
                return;
            }

            var ch = model.Child.FirstOrDefault();

            List<T> grandchildes = GenericModel.GrandChildren<P, S, T>(SelectedParent, ch);

            if (grandchildes != null)
            {
                if (grandchildes.Count == 0) return;

                foreach (var grandchild in grandchildes)
                {
                    model.GrandChild.Add(grandchild);
                }
            }
        }

        void Refresh_GrandChild_From_Parent_Collection()
        {
            // Does not clear GrandChild itself and relies on its caller having done so.
            List<T> grandchildes = GenericModel.GrandChildren<P, S, T>(SelectedParent);

            if (grandchildes != null)
            {
                if (grandchildes.Count == 0) return;

                foreach (var grandchild in grandchildes)
                {
                    model.GrandChild.Add(grandchild);
                }
            }
        }

        #endregion

        #region Implementation of Services

        protected override void RefreshChild()
        {
            Refresh_Child_On_Parent_Selection();
            // The order matters: grandchildren are derived from the child list that the previous
            // line has just rebuilt for the new parent.
            Refresh_GrandChild_From_Child_Collection();
        }

        protected override void RefreshGrandChild() => Refresh_GrandChild_On_Child_Selection();

        #endregion        

        #region Last Type

        protected P FirstParent()
        {
            // A null predicate yields default; otherwise the first match in the parent collection
            // wins, or null if none.
            var FirstParentMatch = GenericModel.IdStrPredicate<P>(lastParentId);
            if (FirstParentMatch != null)
            {
                return model.Collection.FirstOrDefault(FirstParentMatch);
            }
            return default(P);
        }

        protected S FirstChild()
        {
            var FirstChildMatch = GenericModel.IdStrPredicate<S>(lastChildId);
            if (FirstChildMatch != null)
            {
                // Searches only the currently loaded child list, so a saved child id is found only
                // if that child belongs to the parent loaded now.
                return model.Child.FirstOrDefault(FirstChildMatch);
            }
            return default(S);
        }

        protected T FirstGrandChild()
        {
            var FirstGrandChildMatch = GenericModel.IdStrPredicate<T>(lastGrandChildId);
            if (FirstGrandChildMatch != null)
            {
                // Likewise limited to the grandchild list currently loaded.
                return model.GrandChild.FirstOrDefault(FirstGrandChildMatch);
            }
            return default(T);
        }

        #endregion        
    }
}
