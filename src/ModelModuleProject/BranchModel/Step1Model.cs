/*
 * Presents a two-choice route picker for a branching wizard and turns the choice into a route
 * change. The constructor builds the option group. Each option's change handler clears messages on
 * every option and adds one to the selected option. IsValid requires a selection, and OnNext
 * includes the chosen step's view while excluding the other step's view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VELRATOR.GraphicsModuleProject.Wpf.Wizard;
using VELRATOR.GraphicsModuleProject.Wpf.Wizard.Models;
using VELRATOR.ViewModuleProject.BranchView;
using System.Collections.ObjectModel;

namespace VELRATOR.ModelModuleProject.BranchModel
{
    public class Step1Model
       : WizardStepViewModelBase<BranchTest>
    {
        private RouteOptionGroupViewModel<BranchTestEnum> _options;
        public RouteOptionGroupViewModel<BranchTestEnum> Options
        {
            get
            {
                // Builds the options on demand if _options is still unset when the property is
                // read.
                if (_options == null)
                {
                    this.CreateOptions();
                }

                return _options;
            }
        }

        public Step1Model(BranchTest businessObject)
            : base(businessObject)
        {
            CreateOptions();
        }

        private void CreateOptions()
        {
            var list = new List<RouteOptionViewModel<BranchTestEnum>>();
            list.Add(new RouteOptionViewModel<BranchTestEnum>(BranchTestEnum.Step2));
            list.Add(new RouteOptionViewModel<BranchTestEnum>(BranchTestEnum.Step3));

            // The handler runs on any property change but acts only when the sender is selected;
            // clearing all options first leaves the message on the newest selected option alone.
            list.ForEach(option => option.PropertyChanged += (s, e) =>
            {
                var model = ((RouteOptionViewModel<BranchTestEnum>)s);
                if(model.IsSelected)
                {
                    list.ForEach(innerOption => innerOption.Messages.Clear());
                    model.Messages.Add("On next, following step will change to " + model.DisplayName);
                }
            });

            _options = new RouteOptionGroupViewModel<BranchTestEnum>("Choose which step to jump to next")
              {
                  OptionModels = new ReadOnlyCollection<RouteOptionViewModel<BranchTestEnum>>(list)
              };
        }

        public override RouteModifier OnNext()
        {
            // Expects an option to be selected, which IsValid reports.
            if (this.GetSelectedOption().GetValue() == BranchTestEnum.Step2)
            {
                return new RouteModifier
                 {
                     ExcludeViewTypes = new List<Type>{typeof(Step3)},
                     IncludeViewTypes = new List<Type>{typeof(Step2)}
                 };
            }
            else
            {
                // Any value other than Step2, including Step3, routes to Step3.
                return new RouteModifier
                 {
                     ExcludeViewTypes = new List<Type>{typeof(Step2)},
                     IncludeViewTypes = new List<Type>{typeof(Step3)}
                 };
            }
        }

        private RouteOptionViewModel<BranchTestEnum> GetSelectedOption()
        {
            // Returns the first selected option, or null when none is selected.
            return _options.OptionModels.FirstOrDefault(o => o.IsSelected);
        }

        public override bool IsValid()
        {
            return this.GetSelectedOption()!= null;
        }

        public override void PrepareForNext()
        {
        }

        public override void PrepareForPrevious()
        {
        }
    }
}
