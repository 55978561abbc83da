using VELRATOR.MathModuleProject.Interface.Service;
using VELRATOR.MathModuleProject.Interface.TypeBehavior;
using VELRATOR.MathModuleProject.Service;
using VELRATOR.MathModuleProject.Type.Vector;
using System;

namespace VELRATOR.MathModuleProject.Type
{
    /// <summary>
    /// Matrix of doubles whose size is fixed at construction; both dimensions are always greater
    /// than zero.
    /// </summary>
    public class Matrix:IGeneticGenerator<Matrix>
    {
        /// <summary>
        /// Makes one rectangle per cell, with the row index along X and the column index along Y.
        /// With Width 10 and Heigth 5, cell (2,1) spans (20,5) to (30,10). The grid is returned
        /// flattened into one array.
        /// </summary>
        public Rect[] ConvertTo3ColorRect(int Width, int Heigth)
        {
            int n = Rows;
            int m = Columns;
            Rect[,] rects = new Rect[n, m];
            for (int i = 0; i < n; i++)
            {
                for (int j = 0; j < m; j++)
                {
                    Vector2D begin = new Vector2D(i * Width, j * Heigth);
                    Vector2D end = new Vector2D((i + 1)*Width, (j + 1)*Heigth);
                    rects[i, j] = new Rect(begin, end, Tool.DoubleTo3Color(this[i, j]));
                }
            }

            Rect[] rects2D = Tool<Rect>.From2DTo1D(rects);
            return rects2D;
        }
        /// <summary>
        /// Uses the same layout as ConvertTo3ColorRect, but passes min and max into the colour
        /// mapping for each cell.
        /// </summary>
        public Rect[] ConvertToColorRect(int Width, int Heigth, int min, int max)
        {
            int n = Rows;
            int m = Columns;
            Rect[,] rects = new Rect[n, m];
            for (int i = 0; i < n; i++)
            {
                for (int j = 0; j < m; j++)
                {
                    Vector2D begin = new Vector2D(i * Width, j * Heigth);
                    Vector2D end = new Vector2D((i + 1) * Width, (j + 1) * Heigth);
                    rects[i, j] = new Rect(begin, end, Tool.DoubleToColor(this[i, j], min, max));
                }
            }

            Rect[] rects2D = Tool<Rect>.From2DTo1D(rects);
            return rects2D;
        }


        /// <summary>
        /// This array is allocated only by CreateNewData, and only once rows and columns are both
        /// positive.
        /// </summary>
        private double[,] matrixData;

        /// <summary>
        /// Obraca wiersze i kolumny, dostepna pod dwoma nazwami Row i Column;
        /// do robienia operacji na wierszach lub kolumnach macierzy
        /// </summary>
        public Matrix.MatrixRow Row;
        /// <summary>
        /// Both views hold a reference to this matrix, so a write through Row or Column changes
        /// this matrix's data.
        /// </summary>
        public Matrix.MatrixColumn Column;

        /// <summary>
        /// Pole klasy zagnieżdżonej używanej do obracania indeksu z wierszy na kolumny lub odwrotnie;
        /// dzięki temu możemy odwrócić indeks z równoczesną zmianą zachowania
        /// </summary>
        public class MatrixColumn
        {
            private Matrix outer;
            /// <summary>
            /// Tworzy nowę instancję klasy "wewnętrznej" z referencją macierzy outer;
            /// ma dostęp do prywatnych pól, inicijalizacja jest po prostu przepisaniem referencji
            /// </summary>
            /// <param name="outer"></param>
            public MatrixColumn(Matrix outer)
            {
                this.outer = outer;
            }
            /// <summary>
            /// The getter returns a fresh copy, so changing the returned array leaves the matrix
            /// untouched. To change the matrix, assign the array back through the setter.
            /// </summary>
            public double[] this[int index]
            {
                get
                {
                    double[] column = new double[outer.Rows];
                    if (outer.IsColumn(index))
                    {
                        for (int i = 0; i < outer.Rows; i++)
                        {
                            column[i] = outer.matrixData[i, index];
                        }
                        return column;
                    }
                    else
                    {
                        throw new IndexOutOfRangeException("index is out of columns bounds");
                    }
                }
                set
                {
                    // The setter needs exactly Rows values. A wrong length throws
                    // IndexOutOfRangeException, the same as a bad index.
                    if (outer.IsColumn(index) && value.Length == outer.Rows)
                    {
                        for (int i = 0; i < outer.Rows; i++)
                        {
                            outer.matrixData[i, index] = value[i];

                        }
                    }
                    else
                    {
                        throw new IndexOutOfRangeException("index or data error");
                    }
                }
            }
        }

        public class MatrixRow
        {
            private Matrix outer;

            /// <summary>
            /// Tworzy nowę instancję klasy "wewnętrznej" z referencją macierzy outer;
            /// ma dostęp do prywatnych pól, inicijalizacja jest po prostu przepisaniem referencji
            /// </summary>
            /// <param name="outer"></param>
            public MatrixRow(Matrix outer)
            {
                this.outer = outer;
            }
            /// <summary>
            /// The getter returns a copy of Columns values. The setter needs exactly Columns
            /// values.
            /// </summary>
            public double[] this[int index]
            {
                get
                {
                    double[] row = new double[outer.Columns];
                    if (outer.IsRow(index))
                    {
                        for (int i = 0; i < outer.Columns; i++)
                        {
                            row[i] = outer.matrixData[index, i];
                        }
                        return row;
                    }
                    else
                    {
                        throw new IndexOutOfRangeException("index is out of rows bounds");
                    }

                }
                set
                {
                    if (outer.IsRow(index) && value.Length == outer.Columns)
                    {

                        for (int i = 0; i < outer.Columns; i++)
                        {
                            outer.matrixData[index, i] = value[i];

                        }

                    }
                    else
                    {
                        throw new IndexOutOfRangeException("index or data error");
                    }
                }
            }
        }
        private int rows;

        /// <summary>
        /// Ilość wierszy, ustawiając nową wartość tworzone jest nowa tablica wartości o daych wymiarach
        /// </summary>
        public int Rows
        {
            get
            {
                return rows;
            }
            // The setter is private, so dimensions can only be set during construction. Each
            // assignment allocates a new data array, and any earlier values are lost.
            private set
            {
                if (value > 0)
                {
                    rows = value;
                    CreateNewData();
                }
                else
                {
                    throw new IndexOutOfRangeException("row must be greter then zero");
                }
            }
        }


        private int columns;

        /// <summary>
        /// Ilość kolumn  ustawiając nową wartość tworzone jest nowa tablica wartości o daych wymiarach
        /// </summary>     
        public int Columns
        {
            get
            {
                return columns;
            }
            private set
            {
                if (value > 0)
                {
                    columns = value;
                    CreateNewData();
                }
                else
                {
                    throw new IndexOutOfRangeException("columns must be greter then zero");
                }
            }
        }

        /// <summary>
        /// Tworzy nową macierz wartości o wymiarach "Rows" i "Columns"
        /// </summary>
        private void CreateNewData()
        {
            // This guard keeps the first size set in the constructor from allocating while the
            // other size is still zero. Allocation happens on the second assignment.
            if (rows > 0 && columns > 0)
            {
                matrixData = new double[rows, columns];
            }
        }
        /// <summary>
        /// Sprawdza czy indeks to kolumna
        /// </summary>
        /// <param name="y"></param>
        /// <returns></returns>
        private bool IsColumn(int y)
        {
            return CheckLimit(y, Columns);
        }
        /// <summary>
        /// Sprawdza czy indeks to wiersz
        /// </summary>
        /// <param name="x"></param>
        /// <returns></returns>
        private bool IsRow(int x)
        {
            return CheckLimit(x, Rows);
        }
        /// <summary>
        /// Porównuje indeks z wartoscią minimalną lub maksymalną
        /// </summary>
        /// <param name="index"></param>
        /// <param name="upLimit"></param>
        /// <param name="lowLimit"></param>
        /// <returns></returns>
        private bool CheckLimit(int index, int upLimit, int lowLimit = 0)
        {
            // Valid indices run from lowLimit to upLimit - 1.
            if (index < lowLimit || index >= upLimit) //index mus być większy lub równy zero
                return false;
            else
                return true;
        }


        ///<summary>
        ///Tworzy nowa macierz 2D na podstawie wymiarów i przepisuje wartosci data;
        ///</summary>
        public Matrix(double[,] data) : this(data.GetLength(0),data.GetLength(1))
        {
          // The chained constructor has already set the size from data. An array with a zero
          // dimension throws there, before any values are copied.
          CopyData(data);
        }
        public double this[int x,int y]
        {
            get {

                if (IsRow(x) && IsColumn(y))
                    return matrixData[x, y];
                else
                    throw new IndexOutOfRangeException("index out of bounds");
            }
            set {

                if(IsRow(x) && IsColumn(y))
                matrixData[x, y] = value;
                else
                    throw new IndexOutOfRangeException("index out of bounds");
            }
        }



        /// <summary>
        /// Two matrices are equal only with the same dimensions and exactly equal values in every
        /// cell; no tolerance is used.
        /// </summary>
        public override bool Equals(object obj)
        {
            Matrix m = obj as Matrix;
            if (m == null)
            {
                return false;
            }
            if (m.Rows == Rows && m.Columns == Columns)
            {
                for (int i = 0; i < m.Rows; i++) //porównanie z wierszami macierzy
                {
                    for (int k = 0; k < m.Columns; k++)//porównanie z kolumnami macierzy
                    {
                        if (m[i, k] != this[i, k])
                        {
                            return false;
                        }
                    }
                }
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Porównuje wymiary macierzy;
        /// </summary>
        /// <param name="m"></param>
        public bool EqualsDim(Matrix m)
        {
            if (Columns == m.Columns && Rows == m.Rows)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Losowe wartości z zakresu od min do max
        /// </summary>
        /// <param name="min"></param>
        /// <param name="max"></param>
        public void Randomize(int min,int max)
        {
            // Every cell gets a value from the static generator shared by all matrices, filled
            // column by column.
            for (int i = 0; i < Columns; i++)
            {
                for (int k = 0; k < Rows; k++)
                {
                    this[k, i] = generator.RandomInt(min,max);
                }
            }
        }

        /// <summary>
        /// Mnoży macierz przez macierz "m" po lewej jesli wymiary się zgadzają
        /// </summary>
        /// <param name="m"></param>
        public Matrix Multiply(Matrix m)
        {

            // Computes this × m. For example, a 2×3 matrix times a 3×4 matrix gives a 2×4 result.
            if (Columns == m.Rows)
            {
                Matrix result = new Matrix(Rows, m.Columns);
                for (int i = 0; i < Rows; i++)
                {
                    for (int k = 0; k < m.Columns; k++)
                    {
                        result[i, k] = Aij(i, k, this, m);
                    }

                }
                return result;

            }
            else
            {
                throw new ArgumentException("Columns of fisrt argument matrix must be equal to rows in second argument matrix.");
            }

        }
        /// <summary>
        /// Wymnażanie macierzy 
        /// </summary>
        /// <param name="i"></param>
        /// <param name="j"></param>
        /// <param name="m1"></param>
        /// <param name="m2"></param>
        /// <returns></returns>
        private double Aij(int i, int j, Matrix m1, Matrix m2)
        {
            // Dot product of row i of m1 and column j of m2, taken over m1.Columns terms.
            double sum = 0;
            for (int k = 0; k < m1.Columns; k++)
            {
                sum += m1[i, k] * m2[k, j];
            }
            return sum;
        }

        /// <summary>
        /// Kopiuje dane do pola macierzy
        /// </summary>
        /// <param name="data"></param>
        private void CopyData(double[,] data)
        {
            for (int i = 0; i < Rows; i++)
            {
                for (int k = 0; k < Columns; k++)
                {
                    this[i, k] = data[i, k];
                }
            }
        }

        /// <summary>
        /// This generator is static, so every Matrix instance draws from the same generator.
        /// </summary>
        private static IGenerator generator = new Generator();

        /// <summary>
        /// Tworzy nowa macierz na podstawie danych
        /// </summary>
        /// <param name="rows"></param>
        /// <param name="columns"></param>
        public Matrix(int rows, int columns)
        {
            // Rows is set before Columns, so the data array is allocated on the second assignment.
            // Row and Column are created after that and refer to this fully sized matrix.
            Rows = rows;
            Columns = columns;
            Row = new MatrixRow(this);
            Column = new MatrixColumn(this);
        }

        /// <summary>
        /// Values are copied into a newly allocated array, so the new matrix does not share storage
        /// with m.
        /// </summary>
        public Matrix(Matrix m):this(m.matrixData)
        {

        }

        /// <summary>
        /// Zwraca nowa macierz wartości na podstawie dwóch macierz, o ile obie
        /// mają te same wymiary
        /// </summary>
        /// <param name="specimen"></param>
        public Matrix Crossbreed(Matrix specimen)
        {
            if(!EqualsDim(specimen))
            throw new Exception("Matrix must have same dimentions");

            // The child starts as a copy of this matrix, and neither parent is modified.
            Matrix pair = new Matrix(this);
            // The number of draws is Rows/2 with integer division: 5 rows give 2 draws, and 1 row
            // gives none, so the child equals this. The same row can be drawn more than once, so
            // fewer rows may actually be replaced.
            int position = Rows/2;
            for (int i = 0; i < position; i++)
            {
                int row = generator.RandomInt(0, Rows);
                // The row getter returns a copy, so the child never shares row arrays with
                // specimen.
                pair.Row[row] = specimen.Row[row];
            }
            return pair;
        }
    }
}
