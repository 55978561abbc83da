/*
 * Tracks a WPF multi-selection of T items. The SelectionChanged command receives the control's
 * selected items as an IList and copies them into Selected. It sets SelectedOne to the first item
 * and raises UpdateSlave. When a container was given, it also publishes a status-bar message. That
 * message is sent only when T implements IDbName, whose DbName names a connection string in the
 * application configuration. Errors along this path appear in a message box and are not thrown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Windows;
using Unity;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;

using VELRATOR.GraphicsModuleProject.Wpf.SatusBar;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;
using VELRATOR.ServicesModuleProject.Interfaces;

namespace VELRATOR.ServicesModuleProject
{
    public class MultiSelectionService<T> : BindableBase, IMultiSelectionService<T> where T : new()
    {
        IUnityContainer container;
        IEventAggregator eventAggregator;
        T instance;
        public MultiSelectionService(IUnityContainer conatainer)
        {
            container = conatainer;
            if (container != null)
                eventAggregator = container.Resolve<IEventAggregator>();
            selected = new List<T>();
            // For a class, default(T) is null, so a new T is built. For a value type such as int,
            // default(T) is 0 and is kept. The instance only serves to test for IDbName.
            this.instance = (default(T) != null) ? default(T) : new T();
        }

        #region public interface

        public List<T> Selected { get { return selected; } set { SetProperty(ref selected, value); } }
        public T SelectedOne { get { return selectedOne; } set { SetProperty(ref selectedOne, value); } }

        public DelegateCommand<object> SelectionChanged
        {
            get
            {
                // The command is created once, on first access, and can always execute.
                return selectionChanged ?? (selectionChanged = new DelegateCommand<object>(OnSelectionChanged, obj => { return true; }));
            }
        }

        #endregion

        #region private
        private List<T> selected = null;
        private T selectedOne = default(T);
        DelegateCommand<object> selectionChanged = null;

        private void OnSelectionChanged(object obj)
        {
            try
            {
                var enlist = obj as IList;
                var list = new List<T>();
                // A null or non-list argument makes enlist null, and this loop throws. An item of
                // another type throws at the cast. Either way, Selected keeps its previous value.
                foreach (var item in enlist)
                {
                    list.Add((T)item);
                }
                Selected = list.ToList();
                // An empty selection leaves SelectedOne at its previous item.
                if (Selected!=null && Selected.Count>0)
                {
                    SelectedOne = Selected[0];
                }
                // Subscribers are notified after Selected and SelectedOne are updated and before
                // the status bar is refreshed.
                if (UpdateSlave != null)
                    UpdateSlave();
                if (container != null)
                {
                    DbStatus();
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }



        }

        private void DbStatus()
        {
            string dbName = "";
            if (instance is IDbName)
            {
                var temp = instance as IDbName;
                dbName = ((IDbName)temp).DbName;
                // A DbName with no matching connection string makes the indexer return null, and
                // reading ConnectionString throws. That is caught in OnSelectionChanged.
                var dbConn = ConfigurationManager.ConnectionStrings[dbName].ConnectionString;
                // With three items of a type named Order, Message1 reads "Selected 3 Order".
                // Message2 joins the server and database parts of the connection string with ", ".
                eventAggregator.GetEvent<StatusBarUpdateEvent>().Publish(new StatusBarUpdateEvent()
                {
                    Message1 = string.Format("Selected {0} {1}", Selected.Count.ToString(), typeof(T).Name)
                    ,
                    Message2 = Tool.ParseDbConnectionStr(dbConn, DbConn.Server) + ", " +
                    Tool.ParseDbConnectionStr(dbConn, DbConn.Db)
                });
            }

        }
        public event Action UpdateSlave = null;
        #endregion

    }

}
