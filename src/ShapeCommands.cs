using VELRATOR.ModelModuleProject.CommonModel;
using System.Windows.Input;

namespace VELRATOR
{
    namespace GraphicsModuleProject.Wpf.CanvasControls.Editor
    {
        /// <summary>
        /// Holds the toolbar commands and only switches ShapeViewModel.Operation; the actual work
        /// happens in the mouse handlers of that view model.
        /// </summary>
        public class ShapeCommands
        {
            /// <summary>
            /// Referencja do viewmodelu kształtu.
            /// </summary>
            private ShapeViewModel svm;

            /// <summary>
            /// Komenda wstawijąca kształt.
            /// </summary>
            private ICommand _InsertCmd;

            /// <summary>
            /// Komenda zaznaczająca kształt.
            /// </summary>
            private ICommand _SelectCmd;

            /// <summary>
            /// Komenda przemieszczająca kształty.
            /// </summary>
            private ICommand _MoveCmd;

            /// <summary>
            /// Komenda wywoująca podgląd właściwości kształtu.
            /// </summary>
            private ICommand _PropertiesCmd;

            /// <summary>
            /// Komenda czyszcząca pole edycji.
            /// </summary>
            private ICommand _ClearCmd;


            /// <summary>
            /// Konstruktor klasy ShapeCommands.
            /// </summary>
            /// <param name="svm">Referencja do viewmodelu kształtu</param>
            public ShapeCommands(ShapeViewModel svm)
            {
                // A reference to the owning view model, not a copy; commands change its Operation
                // state directly.
                this.svm = svm;
                InsertCmd = new RelayCommand(Insert, CanInsert);
                // Select and Move are the only commands with an effect; the mouse-up and
                // mouse-move handlers in ShapeViewModel read the mode they set.
                SelectCmd = new RelayCommand(Select, CanSelect);
                // ShapeMove stays active until the next mouse-up, which resets it to None.
                MoveCmd = new RelayCommand(Move, CanMove);
                // Insert, Properties and Clear are bound but do nothing, and each of them is
                // always enabled.
                PropertiesCmd = new RelayCommand(Properties, CanProperties);
                ClearCmd = new RelayCommand(Clear, CanClear);
            }


            /// <summary>
            /// Komenda wstawijąca kształt.
            /// </summary>
            public ICommand InsertCmd { get => _InsertCmd; set => _InsertCmd = value; }

            /// <summary>
            /// Komenda zaznaczająca kształt.
            /// </summary>
            public ICommand SelectCmd { get => _SelectCmd; set => _SelectCmd = value; }

            /// <summary>
            /// Komenda przemieszczająca kształty.
            /// </summary>
            public ICommand MoveCmd { get => _MoveCmd; set => _MoveCmd = value; }

            /// <summary>
            /// Komenda wywoująca podgląd właściwości kształtu.
            /// </summary>
            public ICommand PropertiesCmd { get => _PropertiesCmd; set => _PropertiesCmd = value; }

            /// <summary>
            /// Komenda czyszcząca pole edycji.
            /// </summary>
            public ICommand ClearCmd { get => _ClearCmd; set => _ClearCmd = value; }


            /// <summary>
            /// Metoda odpowiedzialna za wstawienie kształtu w polu edycji.
            /// </summary>
            private void Insert()
            {
            }

            /// <summary>
            /// Metoda odpowiedzialna za sprawdzenie możliwości wstawienia kształtu w polu edycji.
            /// </summary>
            private bool CanInsert() => true;

            /// <summary>
            /// Metoda odpowiedzialna za zaznaczanie kształtów w polu edycji.
            /// </summary>
            private void Select() => svm.Operation = EditorOperation.ShapeSelect;

            /// <summary>
            /// Metoda odpowiedzialna za sprawdzenie możliwości zaznaczenia kształtu w polu edycji.
            /// </summary>
            private bool CanSelect() => true;


            /// <summary>
            /// Metoda odpowiedzialna za sprawdzenie możliwości przemieszczenia kształtów w polu edycji.
            /// </summary>
            private bool CanMove() => true;

            /// <summary>
            /// Metoda odpowiedzialna za przemieszczenie kształtów w polu edycji.
            /// </summary>
            private void Move() => svm.Operation = EditorOperation.ShapeMove;

            /// <summary>
            /// Metoda odpowiedzialna za wywołanie okna podglądu właściwości kształtu.
            /// </summary>
            private void Properties()
            {
            }

            /// <summary>
            /// Metoda odpowiedzialna za sprawdzenie możliwości wywołania okna podglądu właściwości kształtu.
            /// </summary>
            private bool CanProperties() => true;

            /// <summary>
            /// Metoda odpowiedzialna za czyszczenie pola edycji.
            /// </summary>
            private void Clear()
            {
            }

            /// <summary>
            /// Metoda odpowiedzialna za sprawdzenie możliwości czyszczenia pola edycji.
            /// </summary>
            private bool CanClear() => true;
        }
    }
}
