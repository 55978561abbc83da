/*
 * Builds the toolbar entries for the species identification views and tracks which filter object
 * is currently active. The constructor wires the exit command and subscribes to ViewActiveEvent.
 * Each event stores its payload as CurrentFilter and publishes NewToolbarViewModel with a null
 * payload. ToolbarResource is built lazily on first read from fixed entries whose commands come
 * from SIViewsService. The two Add...InteractionsToToolbar methods then insert extra entries and
 * hook master interactions to a view. The find entry captures CurrentFilter when it is built, so
 * it only appears after a SISampleFilter2 has been reported active.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using VELRATOR.ModelModuleProject.CommonModel;
using VELRATOR.ModelModuleProject.CMModel;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;
using VELRATOR.ModelModuleProject.SpeciesIdentification;
using Unity;
using Prism.Commands;
using Prism.Events;
using Prism.Regions;
using VELRATOR.PrismModuleProject.AppConfigs.SIApp;
using ViewHelper = VELRATOR.ModelModuleProject.CommonModel.ViewHelper;

namespace VELRATOR.ModelModuleProject.SpeciesIdentification.ViewResources
{
	public class ToolbarModel : IModelResource
	{
		private IRegion region;
		private IUnityContainer container;
		private SIViewsService viewsService;

		public ToolbarModel(IUnityContainer container, IRegion region, SIViewsService viewsService)
		{
			this.container = container;
			this.region = region;
			this.viewsService = viewsService;
			ExitApp = new MyDelegateCommand(Exit, CanExit);

			eventAggregator = container.Resolve < IEventAggregator>();
            var viewActiveEvent = eventAggregator.GetEvent<ViewActiveEvent>();
		    viewActiveEvent.Subscribe(o =>
            {
			    // Any exception raised while handling the event, including one from a
			    // NewToolbarViewModel handler, is caught and shown in a message box instead of
			    // propagating.
			    try
			    {
					// The filter is stored before NewToolbarViewModel is published, so anything
					// that rebuilds the toolbar in response can already read the new
					// CurrentFilter.
					CurrentFilter = o;
					eventAggregator.GetEvent<NewToolbarViewModel>().Publish(null);

				    // Only a SISampleFilter2 payload is logged with PrintId; any other payload is
				    // just stored.
				    if (CurrentFilter is SISampleFilter2)
				    {
						var filter = (SISampleFilter2)CurrentFilter;
					    filter.PrintId("current active");
				    }
				}
				catch (Exception e)
				{
					MessageBox.Show(e.ToString());
				}
            });

		}
        public IEventAggregator eventAggregator;
		private object currentFilter;

		public object CurrentFilter
		{
			get => currentFilter;
		    set => currentFilter = value;
		}

		private List<ToolbarResource> toolbarResource;
		public List<ToolbarResource> ToolbarResource
		{
			get
			{
				// The list is built once, with eight entries in fixed order: refresh, expertise,
				// report, person, institution, address, notes, report fields. Later inserts shift
				// these indices.
				if (toolbarResource == null)
				{
					toolbarResource = new List<ToolbarResource>();

				    toolbarResource.Add(new ToolbarResource()
				    {
				        Title = "Odświerz",
				        Command = new DelegateCommand(() =>
				        {
				            RefreshTabViews();
                        }, () => true),
				    });

					toolbarResource.Add(new ToolbarResource()
					{
						Title = "Ekspertyza",
						Command = viewsService.SampleViewCmd,
						Image = GetImagePath2("ekspertyza")
					});

					toolbarResource.Add(new ToolbarResource()
					{
						Title = "Raport",
						Command = viewsService.ReportViewCmd,
					});

                    toolbarResource.Add(new ToolbarResource()
					{
						Title = "Osoba",
						Command = viewsService.PersonViewCmd,
						Image = GetImagePath2("osoba")
					});

					toolbarResource.Add(new ToolbarResource()
					{
						Title = "Instytucja",
						Command = viewsService.InstitutionViewCmd,
						Image = GetImagePath2("instytutcja")
					});

					toolbarResource.Add(new ToolbarResource()
					{
						Title = "Adres",
						Command = viewsService.AddressViewCmd,
					});

                    toolbarResource.Add(new ToolbarResource()
					{
						Title = "Uwagi",
						Command = viewsService.NoteViewCmd,
						Image = GetImagePath2("uwagi")
					});

					toolbarResource.Add(new ToolbarResource()
					{
						Title = "Pola Raportu",
						Command = viewsService.ReportFieldViewCmd
					});
				}

				return toolbarResource;
			}
		}

		private List<ToolbarResource> hidenToolbarResource;
		/// <summary>
		/// Hiden items, not shown!
		/// </summary>
		public List<ToolbarResource> HidenToolbarResource
		{
			get
			{
				// The hidden and other lists start empty and are created only on first read;
				// nothing in this class adds to them.
				if(hidenToolbarResource == null)
				{
					hidenToolbarResource = new List<ToolbarResource>();
				}
				return hidenToolbarResource;
			}
		}

		private List<ToolbarResource> otherToolbarResource;
		public List<ToolbarResource> OtherToolbarResource
		{
			get
			{
				if (otherToolbarResource == null)
				{
					otherToolbarResource = new List<ToolbarResource>();
				}
				return otherToolbarResource;
			}
		}

	    private void RefreshTabViews()
	    {
	        try
	        {
                // Refresh runs the first command in Sample.Commands2 with a null parameter. Any
                // exception is caught and dropped, including the one raised when the list is
                // empty.
                Sample.Commands2[0].Command.Execute(null);
            }
            catch (Exception e)
	        {
	        }
	    }

        public ICommand ExitApp { get; set; }

        private bool CanExit(object obj)
		{
			return true;
		}

		private void Exit(object obj)
		{
			// Shutdown ends the whole WPF application, not just this view.
			Application.Current.Shutdown();
		}

		public void AddSampleInteractionsToToolbar(DependencyObject view)
		{
			// A temporary Sample exists only to reach its master New interaction command, which
			// becomes the command of the new-expertise entry.
			var instance = new Sample();

			IInteractions<Sample> interactions = null;
			if (instance is IInteractions<Sample>)
			{
				interactions = instance;
			}

			var e = new ToolbarResource()
			{
				Title = "Nowa Ekspertyza",
				Command = interactions.Interactions[InteractionMode.Master][InteractionType.New].Command,
				Image = GetImagePath2("ekspertyza-nowa")
			};

			// An equal entry is removed before inserting at index 0, so repeated calls keep this
			// button first. What counts as equal is defined by ToolbarResource.
			if(ToolbarResource.Contains(e))
			{
				ToolbarResource.Remove(e);
			}

			if (ToolbarResource.Contains(e) == false)
			{
				ToolbarResource.Insert(0, e);
				ViewHelper.InteractionBuilder.SetupMasterInteractions(interactions, view);
			}
		}


		public void AddSISampleFilter2InteractionsToToolbar(DependencyObject view)
		{
			var instance = new SISampleFilter2("temp");

			IInteractions<SISampleFilter2> interactions = null;
			if (instance is IInteractions<SISampleFilter2>)
			{
				interactions = instance;
			}

			// Worked example: when the new-expertise entry is already at 0, inserting at 2 gives
			// Nowa Ekspertyza, Odświerz, Znajdź ekspertyzy, Ekspertyza. Without it the order is
			// Odświerz, Ekspertyza, Znajdź ekspertyzy, Raport.
			var e = new ToolbarResource()
			{
				Title = "Znajdź ekspertyzy",
				Command = interactions.Interactions[InteractionMode.Master][InteractionType.Filter].Command,
				// Only a sample grid's filter: another grid's filter is no SISampleFilter2 for the command.
				CommandParmeter = CurrentFilter as SISampleFilter2
			};

			if (ToolbarResource.Contains(e))
			{
				ToolbarResource.Remove(e);
			}

			// The find button is placed at position 2 only when the current filter is a sample filter; without
			// one it stays removed. The list must already hold at least two items or Insert
			// throws.
			if (e.CommandParmeter != null)
			{
				ToolbarResource.Insert(2, e);
				ViewHelper.InteractionBuilder.SetupMasterInteractions(interactions, view);
			}
		}

		private string GetImagePath(string name)
		{
			var n2 = Environment.CurrentDirectory.TrimEnd("\\\\bin\\\\x86\\\\Debug\\\\SpeciesIdentificatio".ToCharArray()) + "\\VELRATOR\\ModelModuleProject\\SpeciesIdentification\\ViewResources\\" + name + ".png";
			return n2;
		}

		private string GetImagePath2(string name)
		{
			// TrimEnd with a character array removes every trailing character that appears
			// anywhere in that set, not the literal text. The ViewResources folder path and
			// name.png are then appended. GetImagePath builds the same string.
			return Environment.CurrentDirectory.TrimEnd("\\\\bin\\\\x86\\\\Debug\\\\SpeciesIdentificatio".ToCharArray()) + "\\VELRATOR\\ModelModuleProject\\SpeciesIdentification\\ViewResources\\" + name + ".png";
		}
	}
}
