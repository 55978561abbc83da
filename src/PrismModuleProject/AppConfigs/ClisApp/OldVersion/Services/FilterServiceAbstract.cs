/*
 * Base for filter services that decide, item by item, whether a collection view shows it. Derived
 * classes supply Filter, and FilteringActionsDefinition supplies the reset actions and their
 * count. The helper predicates compare one property with a filter string, and RefreshFilterValue
 * makes the view apply Filter again.
 */
using Prism.Mvvm;
using System;
using System.ComponentModel;
using System.Linq;
using VELRATOR.ModelModuleProject.ClisModel;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services
{
	public abstract class FilterServiceAbstract : BindableBase
	{
		protected ICollectionView view;

		public ICollectionView CollectionView
		{
			get {  return view; }
			set {  view = value; }
		}

		private int filterCount;

		protected int FilterCount
		{
			get { return filterCount; }
			set { filterCount = value; }
		}


		private Action[] fiterAction;

		protected Action[] FiterAction
		{
			get { return fiterAction; }
			set { fiterAction = value; }
		}

		protected abstract void FilteringActionsDefinition();

		/// <summary>
		/// This abstract call runs before any derived constructor body, so the override must not
		/// rely on fields set there; resets need it to set FilterCount and a FiterAction array at
		/// least that long.
		/// </summary>
		public FilterServiceAbstract()
		{
			FilteringActionsDefinition();
		}

		
		/// <summary>
		/// Only the action at position index runs; an index outside 0 to FilterCount - 1 resets
		/// nothing.
		/// </summary>
		protected void ResetSelectedFilters(int index)
		{
			for (int i = 0; i < FilterCount; i++)
			{
				ResetFilter(index, i, FiterAction[i]);
			}
		}

		protected void ResetAllFilters()
		{
			for (int i = 0; i < FilterCount; i++)
			{
				ResetFilter(FiterAction[i]);
			}
		}

		/// <summary>
		/// An empty filter matches any item, null or not; unparsable text fails; otherwise the
		/// result is predicate(item, parsed date).
		/// </summary>
		protected bool FilterDate(DateTime? item, string filter, Func<DateTime, DateTime, bool> predicate)
		{
			if (item != null)
			{
				DateTime filterDate;
				if (DateTime.TryParse(filter, out filterDate))
				{
					bool nullableResult = predicate((DateTime)item,filterDate);
					return nullableResult;
				}
				else if (filter == "")
				{
					return true;
				}
				else
				{
					return false;
				}
			}
			else
			{
				if (filter == "")
				{
					return true;
				}
				else
				{
					return false;
				}
			}
		}

		/// <summary>
		/// string.Contains is ordinal and case-sensitive; a null item matches only an empty filter.
		/// </summary>
		protected bool FilterString(string item, string filter)
		{
			if (item != null)
			{
				return item.Contains(filter);
			}
			else
			{
				if (filter == "")
				{
					return true;
				}
				else
				{
					return false;
				}
			}
		}

		/// <summary>
		/// A null item also matches the literal filter "null".
		/// </summary>
		protected bool FilterNullable<T>(T item, string filter)
		{
			if (item != null)
			{
				string itemString = item.ToString();
				return itemString.Contains(filter);
			}
			else
			{
				if (filter == "null" || filter == "")
				{
					return true;
				}
				else
				{
					return false;
				}
			}
		}


		/// <summary>
		/// Unlike FilterDate, text that does not parse, including empty text, passes every non-null
		/// item; e.g. item 3.5, filter "2" and (a, b) =&gt; a &gt; b gives true.
		/// </summary>
		protected bool FilterDouble(double? item, string filter, Func<double,double, bool> predicate)
		{
			if (item != null)
			{
				double filterDouble;
				if (Double.TryParse(filter, out filterDouble))
				{
					bool nullableResult = predicate((double)item, filterDouble);
					return nullableResult;
				}
				else
				{
					return true;
				}
			}
			else
			{
				if (filter == "")
				{
					return true;
				}
				else
				{
					return false;
				}
			}
		}

		/// <summary>
		/// Only Quantity and ChipType are compared, by Name; any other non-null type never matches.
		/// </summary>
		protected bool FilterNullableDictionary<T>(T item, string filter)
		{
			if (item != null)
			{
				if (item is Quantity)
				{
					return FilterString((item as Quantity).Name, filter);
				}
				else if (item is ChipType)
				{
					return FilterString((item as ChipType).Name, filter);
				}
				return false;
			}
			else
			{
				if (filter == "null" || filter == "")
				{
					return true;
				}
				else
				{
					return false;
				}
			}
		}

		protected void ResetFilter(int index, int filterIndex, Action reset)
		{
			if (index == filterIndex)
			{
				reset();
			}
		}
		protected void ResetFilter(Action reset)
		{
			
			reset();
		}


		protected void RefreshFilterValue()
		{
			// With no view set this does nothing.
			if (view != null)
			{
				view.Refresh();
			}
		}

		public abstract bool Filter(object obj);

		public bool IsMatch(Animal cand) => Filter(cand);
		public bool IsMatch(Sample cand) => Filter(cand);
		public bool IsMatch(Test cand) => Filter(cand);

		
	}
}
