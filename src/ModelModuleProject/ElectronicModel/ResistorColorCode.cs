/*
 * Computes a resistor's resistance and tolerance from the colours of four stripes and exposes both
 * as formatted strings for WPF binding. The constructor fills a fixed palette whose Data arrays
 * are read by index: [0] is the first digit, [1] the second digit, [2] the multiplier and [3] the
 * tolerance in percent. Setting a stripe raises change notifications for the derived strings.
 * Tolerance reuses the numeric resistance last stored by the Resistance getter.
 */
using System;
using System.Xml.Serialization;
using System.Text;
using System.Globalization;
using System.Windows;
using System.Collections.ObjectModel;
using Prism.Mvvm;

namespace VELRATOR.ModelModuleProject.ElectronicModel
{
	using VELRATOR.ModelModuleProject.CommonModel.Types;

    public class ResistorColorCode : BindableBase
    {
        public ResistorColorCode()
        {
            // A null entry means that colour has no value for that role; Black's null first digit,
            // for example, is skipped when it is chosen as the first stripe.
            StripsColors = new ObservableCollection<ResitorColor>();
            StripsColors.Add(new ResitorColor()
            {
                Name = "Black",
                Hex = "#FF000000",
                Data = new double?[] { null, 0, 1, null }
            });
            StripsColors.Add(new ResitorColor()
            {
                Name = "Brown",
                Hex = "#FFA52A2A",
                Data = new double?[] { 1, 1, 10, 1 }
            });
            StripsColors.Add(new ResitorColor()
            {
                Name = "Red",
                Hex = "#FFFF0000",
                Data = new double?[] { 2, 2, 100, 2 }
            });
            StripsColors.Add(new ResitorColor()
            {
                Name = "Orange",
                Hex = "#FFFFA500",
                Data = new double?[] { 3, 3, 1000, null }
            });
            StripsColors.Add(new ResitorColor()
            {
                Name = "Yellow",
                Hex = "#FFFFFF00",
                Data = new double?[] { 4, 4, 10000, null }
            });
            StripsColors.Add(new ResitorColor()
            {
                Name = "Green",
                Hex = "#FF008000",
                Data = new double?[] { 5, 5, 100000, 0.5 }
            });
            StripsColors.Add(new ResitorColor()
            {
                Name = "Blue",
                Hex = "#FF0000FF",
                Data = new double?[] { 6, 6, 1E6, 0.25 }
            });
            StripsColors.Add(new ResitorColor()
            {
                Name = "Purple",
                Hex = "#FF800080",
                Data = new double?[] { 7, 7, 1E7, 0.1 }
            });
            StripsColors.Add(new ResitorColor()
            {
                Name = "Gray",
                Hex = "#FF808080",
                Data = new double?[] { 8, 8, 1E8, 0.05 }
            });
            StripsColors.Add(new ResitorColor()
            {
                Name = "White",
                Hex = "#FFFFFFFF",
                Data = new double?[] { 9, 9, 1E9, null }
            });
            StripsColors.Add(new ResitorColor()
            {
                Name = "Gold",
                Hex = "#FFFFD700",
                Data = new double?[] { null, null, 0.1, 5 }
            });
            StripsColors.Add(new ResitorColor()
            {
                Name = "Silver",
                Hex = "#FFC0C0C0",
                Data = new double?[] { null, null, 0.01, 10 }
            });
            StripsColors.Add(new ResitorColor()
            {
                Name = "Transparent",
                Hex = "#00FFFFFF",
                Data = new double?[] { null, null, null, 20 }
            });
        }

        private ObservableCollection<ResitorColor> stripsColors;
        /// <summary>
        /// Plain property: replacing the collection raises no change notification.
        /// </summary>
        public ObservableCollection<ResitorColor> StripsColors
        {
            get { return stripsColors; }
            set { stripsColors = value; }
        }
        
        private ResitorColor stripe1Color;
        public ResitorColor Stripe1Color
        {
            get { return stripe1Color; }
            // Resistance is raised before Tolerance because Tolerance reads resistanceN, which
            // only the Resistance getter refreshes.
            set { this.SetProperty(ref stripe1Color, value); OnPropertyChanged(() => Resistance); OnPropertyChanged(() => Tolerance); }
        }
        private ResitorColor stripe2Color;
        public ResitorColor Stripe2Color
        {
            get { return stripe2Color; }
            set { this.SetProperty(ref stripe2Color, value); OnPropertyChanged(() => Resistance); OnPropertyChanged(() => Tolerance); }
        }
        private ResitorColor stripe3Color;
        public ResitorColor Stripe3Color
        {
            get { return stripe3Color; }
            set { this.SetProperty(ref stripe3Color, value); OnPropertyChanged(() => Resistance); OnPropertyChanged(() => Tolerance); }
        }
        private ResitorColor stripe4Color;
        public ResitorColor Stripe4Color
        {
            get { return stripe4Color; }
            // The fourth stripe only feeds the tolerance, so Resistance is not raised.
            set { this.SetProperty(ref stripe4Color, value); OnPropertyChanged(() => Tolerance); }
        }

        /// <summary>
        /// Absolute tolerance in ohms, recomputed on each read of Tolerance.
        /// </summary>
        private double toleranceN;
        private string tolerance;
        public string Tolerance
        {
            get
            {
                toleranceN = 0;
                try
                {
                    // A tolerance is computed only when the third and fourth stripes are set and
                    // the fourth has a tolerance entry; otherwise it is 0.
                    if (Stripe3Color != null && Stripe4Color != null && Stripe4Color.Data[3] != null)
                    {
                        // Percentage of the cached resistance: Gold (5) on 1000 ohms gives 5 / 100
                        // × 1000 = 50.
                        toleranceN = (double)(Stripe4Color.Data[3] / 100.0 * resistanceN);
                    }
                    else
                    {
                        toleranceN = 0;
                    }

                }
                catch (Exception e)
                {
                    // Exceptions are shown in a message box and the getter still returns a
                    // formatted value.
                    MessageBox.Show(e.ToString());
                }
                ZerosToLetterConverter zero = new ZerosToLetterConverter();
                tolerance = (string)zero.Convert(toleranceN, null, null, CultureInfo.InvariantCulture);
                return tolerance;
            }
        }

        /// <summary>
        /// Numeric resistance cached by the Resistance getter and read by Tolerance; it is reset to
        /// 0 on each read and stays 0 if the calculation throws.
        /// </summary>
        private double resistanceN;
        private string resistance;
        public string Resistance
        {
            get
            {
                resistanceN = 0;
                try
                {
                    // The null-conditional leaves a digit null when its stripe is unselected, and
                    // ProcessStrip then skips it.
                    double? s1 = Stripe1Color?.Data[0];
                    double? s2 = Stripe2Color?.Data[1];
                    double? s3 = Stripe3Color?.Data[2];
                    var sr = new StringBuilder();
                    ProcessStrip(s1, sr);
                    ProcessStrip(s2, sr);
                    // The digits are concatenated as text and parsed, so Brown, Black gives "10".
                    // Then Red's multiplier of 100 makes 1000, which the converter shows as
                    // "1000".
                    double result = Tool.GetDouble(sr.ToString(), 0);
                    if (s3 != null)
                    {
                        resistanceN = (double)(result * s3);
                    }
                    else
                    {
                        // With no multiplier stripe, the two-digit value is used as is.
                        resistanceN = result;
                    }
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.ToString());
                }
                ZerosToLetterConverter zero = new ZerosToLetterConverter();
                resistance = (string)zero.Convert(resistanceN, null, null, CultureInfo.InvariantCulture);
                return resistance;
            }
        }
        private static void ProcessStrip(double? stripe, StringBuilder sb)
        {
            // The cast to int turns a digit such as 1.0 into "1" before appending. A null stripe
            // adds nothing, so a missing digit shortens the number.
            if (stripe != null) { sb.AppendFormat("{0}", ((int)stripe)); }
        }
    }
}
