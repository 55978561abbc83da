/*
 * Wizard step that lets the user pick one of two dictionary routes, BreederModel or RaceModel, and
 * reroutes the following steps to match. The constructor builds the option group once. Selecting
 * an option leaves a single explanatory message on that option. IsValid allows moving on only once
 * an option is selected, and OnNext then turns that choice into a RouteModifier that includes one
 * view type and excludes the other.
 */
using VELRATOR.GraphicsModuleProject.Wpf.Wizard;
using VELRATOR.GraphicsModuleProject.Wpf.Wizard.Models;
using VELRATOR.ViewModuleProject.ClisWizardView.Dictionaries;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace VELRATOR.ModelModuleProject.ClisWizardModel.Dictionaries
{
    /// <summary>
    /// BusinessLogic for Step 1.
    /// </summary>
    class Step1Model : WizardStepViewModelBase<DictionariesModel>
    {
        /// <summary>
        /// Option group built by CreateOptions; it is shared by the Options property,
        /// GetSelectedOption and the selection handlers.
        /// </summary>
        private RouteOptionGroupViewModel<DictionariesEnum> options;

        public Step1Model(DictionariesModel businessObject) : base(businessObject)
        {
            CreateOptions();

            DisplayName = "Step 1";
        }

        /// <summary>
        /// Всевозможные опции для перехода на следующие шаги.
        /// </summary>
        public RouteOptionGroupViewModel<DictionariesEnum> Options
        {
            // The constructor already fills the field, so this lazy creation only runs if it is
            // null.
            get { if (options == null) CreateOptions(); return options; }
        }

        /// <summary>
        /// Configure options with associated ViewModel instances.
        /// </summary>
        void CreateOptions()
        {
            var list = new List<RouteOptionViewModel<DictionariesEnum>>();
            list.Add(new RouteOptionViewModel<DictionariesEnum>(DictionariesEnum.BreederModel));
            list.Add(new RouteOptionViewModel<DictionariesEnum>(DictionariesEnum.RaceModel));

            list.ForEach(option =>
            {
                // Attach event handlers to react when options are selected. For example,
                // the message will change depending on which option is selected.
                option.PropertyChanged += (s, e) =>
                {
                    // The handler runs on every property change and reacts only when the sender
                    // has become selected.
                    var option_ = (RouteOptionViewModel<DictionariesEnum>)s;
                    if (option_.IsSelected)
                    {
                        // Messages on all options are cleared first, so only the newly selected
                        // option shows a message.
                        list.ForEach(innerOption => innerOption.Messages.Clear());
                        option_.Messages.Add("On next, following step will change to " + option_.DisplayName);
                    }
                };
            });

            options = new RouteOptionGroupViewModel<DictionariesEnum>("Choose which step to jump to next")
            {
                OptionModels = new ReadOnlyCollection<RouteOptionViewModel<DictionariesEnum>>(list)
            };
        }

        /// <summary>
        /// When going to next step, modify subsequent steps in navigation path depending on the selected option.
        /// </summary>
        public override RouteModifier OnNext()
        {
            // Any value other than BreederModel, which here can only be RaceModel, takes the else
            // branch and swaps the included and excluded views.
            if (GetSelectedOption().GetValue() == DictionariesEnum.BreederModel)
            {
                return new RouteModifier()
                {
                    ExcludeViewTypes = new List<Type> { typeof(Race) },
                    IncludeViewTypes = new List<Type> { typeof(VELRATOR.ViewModuleProject.ClisWizardView.Dictionaries.Breeder) }
                };
            }
            else
            {
                return new RouteModifier()
                {
                    ExcludeViewTypes = new List<Type> { typeof(VELRATOR.ViewModuleProject.ClisWizardView.Dictionaries.Breeder) },
                    IncludeViewTypes = new List<Type> { typeof(Race) }
                };
            }
        }

        private RouteOptionViewModel<DictionariesEnum> GetSelectedOption()
        {
            // Reads the field directly and returns the first selected option, or null when none is
            // selected.
            return options.OptionModels.FirstOrDefault(o => o.IsSelected);
        }

        /// <summary>
        /// The wizard can continue only when some option is selected.
        /// </summary>
        public override bool IsValid()
        {
            //Для проверки активировано ли продолжение
            return !(GetSelectedOption() == null);
        }

        /// <summary>
        /// No state needs resetting before going back.
        /// </summary>
        public override void PrepareForPrevious()
        {
        }

        /// <summary>
        /// No preparation is needed before moving on.
        /// </summary>
        public override void PrepareForNext()
        {
        }
    }
}
