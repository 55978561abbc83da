/*
 * Holds one text criterion for filtering Person items. Any assignment to PersonF, whether from
 * binding or from either reset command, invokes the Refresh callback. Filter keeps an item when
 * its ToString() contains that text.
 */
namespace VELRATOR.ModelModuleProject.CMModel
{
	using CommonModel;
	using CommonModel.DbData;
	using ModelModuleProject.Interfaces.TypeBehavior;
	using Prism.Commands;
	using System;
	using System.Windows;
	using System.Windows.Controls;

	public class PersonFilter : AFilter, IFilter
	{
		private Action refresh;
		private DelegateCommand resetPersonF;
		private DelegateCommand resetAll;

		public PersonFilter()
		{
			// With empty text, Filter accepts every Person, because Contains("") is always true.
			PersonF = "";
			ResetPersonF = new DelegateCommand(ResetPersonFFilter);
			ResetAll = new DelegateCommand(ResetAllFilter);
		}

		public Action Refresh { get => refresh; set => refresh = value; }
		public DelegateCommand ResetPersonF { get => resetPersonF; set => resetPersonF = value; }
		public DelegateCommand ResetAll { get => resetAll; set => resetAll = value; }

		private void ResetPersonFFilter()
		{
			PersonF = "";
		}
		private void ResetAllFilter()
		{
			PersonF = "";
		}

		private string personf;
		public string PersonF
		{
			get
			{
				return personf;
			}

			set
			{
				SetProperty(ref personf, value, "PersonF");
				// Refresh runs on every assignment, even when SetProperty finds the value
				// unchanged.
				if (Refresh != null)
					Refresh();
			}
		}

		public bool Filter(object obj)
		{
			try
			{
				// A non-Person item fails the cast, shows the exception and is rejected. A null
				// item passes the cast and is kept.
				Person x = (Person)obj;
				bool personf = x != null ? x.ToString().Contains(PersonF) : true;
				bool ret = personf ;
				return ret;
			}
			catch (Exception e)
			{
				MessageBox.Show(e.ToString());
				return false;
			}
		}

		public IFilter RegisterNewFilter()
		{
			throw new NotImplementedException();
		}
	}
}
