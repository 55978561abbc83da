/*
 * A state machine for the mapping steps. MappingStateService creates one state object for each
 * step, passes itself to each so a state can reach the shared mapping service and switch the
 * current state, and starts in the initial state. RunNext and RunPrevious only pass the call on to
 * whichever state is current. MappingService is not set by the constructor, so it must be assigned
 * before either call reaches a state that uses it.
 */
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services
    {
    public class MappingStateService : IMappingStateService, IMappingState
        { 
        # region ServicesDependecy

        /// <summary>
        /// Stays null until the property setter is called.
        /// </summary>
        ICsvMappingService mappingService;
        public ICsvMappingService MappingService
            {
            get { return mappingService; }
            set { mappingService = value; }
            }
        
        #endregion

        public MappingStateService()
            {
            MappingInitial = new MappingInitialState( this );
            MappingAnimal = new MappingAnimalState( this );
            MappingSample = new MappingSampleState( this );
            MappingTest = new MappingTestSate( this );
            // Every new instance starts at the initial state, whatever state an earlier instance
            // reached.
            MappingState = this.MappingInitial;
            }



        #region StateManagment

        public IMappingState MappingState { get; set; }

        #endregion

        #region StatesRepository

        public IMappingState MappingInitial { get; private set; }
        public IMappingState MappingAnimal { get; private set; }
        public IMappingState MappingSample { get; private set; }
        public IMappingState MappingTest { get; private set; }

        #endregion

        public void RunNext()
            {
            MappingState.RunNext();
            }

        public void RunPrevious()
            {
            MappingState.RunPrevious();
            }
        }

    public class MappingTestSate : MappingStateBase, IMappingState
        {

        public MappingTestSate(MappingStateService context) : base( context )
            {
            }

        /// <summary>
        /// Runs the test mapping but does not change MappingState, so calling RunNext again repeats
        /// MapTest.
        /// </summary>
        public void RunNext()
            {
            context.MappingService.MapTest();
            }

        /// <summary>
        /// Going back shows the sample mapping again, as MapSample kept it.
        /// </summary>
        public void RunPrevious()
            {
            context.MappingService.InitializeSampleMapping();
            // The state switches only after the sample mapping has been reinitialized, so the next
            // RunNext goes to the sample state.
            context.MappingState = context.MappingSample;
            }
        }
    }
