/*
 * Evolves a population of T specimens until the best of them scores exactly 1 against the Inputs
 * and Outputs training data. Train creates PopulationSize randomized specimens, then scores them
 * and sorts them best first. Each generation pairs off the top 2*UniquePairsBreeding specimens,
 * crossbreeds every pair Multiplayer times to form the next population, and rescores it. The loop
 * stops on the target score or when Generation reaches GenerationLimit. PopulationSize,
 * UniquePairsBreeding, GenerationLimit, the genome seed range, Inputs and Outputs all have to be
 * set before Train is called.
 */
using VELRATOR.MathModuleProject.Interface.Service;
using VELRATOR.MathModuleProject.Interface.TypeBehavior;
using VELRATOR.MathModuleProject.Type;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VELRATOR.MathModuleProject.Service
{
    public partial class GeneticAlgorithm<T>: IGeneticAlgorithm<T> where T: IGeneticGenerator<T>,IGeneticEvaluator<T>, new()
    {
        /// <summary>
        /// This stays at default(T) unless Train stores a specimen after ending below the
        /// generation limit.
        /// </summary>
        T traiedSpecimen;

        public GeneticAlgorithm()
        {
            // Train only ever increments this. On a repeated Train call, the GenerationLimit check
            // continues from the count already reached.
            Generation = 0;
        }

        public void Train()
        {
            Population = InitialPopulationGroup(PopulationSize, MinGenomeSeed, MaxGenomeSeed);

            List<Tuple<double, T>> populationFitnes = FitnesValue(Population);
            // The sort is descending by score, so index 0 holds the best specimen; TargetFitnes
            // and SelectBreedingPairs both rely on that order.
            populationFitnes.Sort((a, b) => b.Item1.CompareTo(a.Item1));

            while (!TargetFitnes(populationFitnes) && Generation < GenerationLimit)
            {
                List<Tuple<T, T>> breeders = SelectBreedingPairs(UniquePairsBreeding, populationFitnes);
                Population = Breed(Multiplayer, breeders);
                populationFitnes = FitnesValue(Population);
                populationFitnes.Sort((a, b) => b.Item1.CompareTo(a.Item1));
                Generation += 1;
            }

            // The top specimen is stored only when the loop ended with Generation still below the
            // limit.
            if (Generation < GenerationLimit)
            {
                traiedSpecimen = populationFitnes[0].Item2;
            }
        }

        public Matrix Inputs
        {
            get { return inputs; }
            set { inputs = value; }
        }
        Matrix inputs;

        public double[] Outputs
        {
            get { return outputs; }
            set { outputs = value; }
        }
        double[] outputs;

        public int PopulationSize
        {
            get { return popSize; }
            set { popSize = value; }
        }
        int popSize;

        public int UniquePairsBreeding
        {
            get { return uniquePairsBreeding; }
            set { uniquePairsBreeding = value; }
        }
        int uniquePairsBreeding;

        int Multiplayer
        {
            get
            {
                // This is integer division: PopulationSize 10 with 3 pairs gives 3, so the next
                // generation has 9 offspring and the population can shrink from one generation to
                // the next.
                int m = PopulationSize/UniquePairsBreeding;
                return m;
            }
        }

        public int GenerationLimit
        {
            get { return generationLimit; }
            set { generationLimit = value; }
        }
        int generationLimit;

        public int MinGenomeSeed
        {
            get { return minGenomeSeed; }
            set { minGenomeSeed = value; }
        }
        int minGenomeSeed;

        public int MaxGenomeSeed
        {
            get { return maxGenomeSeed; }
            set { maxGenomeSeed = value; }
        }
        int maxGenomeSeed;

        public List<T> Population
        {
            get { return population; }
            set { population = value; }
        }
        List<T> population;

        public int Generation
        {
            get { return generation; }
            set { generation = value; }
        }
        int generation;

        public T TrainedSpecimen
        {
            get 
            {
                return traiedSpecimen;
            }
        }

        /// <summary>
        /// Each specimen comes from T's parameterless constructor and randomizes its own genome
        /// within min and max.
        /// </summary>
        List<T> InitialPopulationGroup(int size, int min, int max)
        {
            List<T> group = new List<T>();
            for (int c = 0; c < size; c++)
            {
                T specimen = (new T());
                specimen.Randomize(min,max);
                group.Add(specimen);
            }

            return group;
        }

        /// <summary>
        /// Scores every specimen against Inputs and Outputs, in population order.
        /// </summary>
        List<Tuple<double, T>> FitnesValue(List<T> population)
        {
            // Each specimen is passed to its own Fitnes as both the receiver and the evaluated
            // argument.
            return population.Select(s => new Tuple<double, T>(s.Fitnes(Inputs, Outputs, s), s)).ToList();
        }

        bool TargetFitnes(List<Tuple<double, T>> populationFitnes)
        {
            // Only an exact score of 1 counts; for XorNetwork that means all four cases are right
            // (4 × 0.25).
            if (populationFitnes[0].Item1 == 1d) return true;
            else return false;
        }

        List<Tuple<T, T>> SelectBreedingPairs(int uniquePairsCount, List<Tuple<double, T>> population)
        {
            // Requires at least 2*uniquePairsCount specimens.
            if (!(2 * uniquePairsCount <= population.Count)) throw new Exception("nie ma tyle unikalnych par");

            List<Tuple<T, T>> pairs = new List<Tuple<T, T>>();

            // Pairs are formed from adjacent ranks: with 2 pairs, specimens 0 and 1 make one pair
            // and specimens 2 and 3 the other, while every lower-ranked specimen is left out.
            for (int i = 0; i < (2 * uniquePairsCount); i += 2)
            {
                pairs.Add(new Tuple<T, T>(population[i].Item2, population[i + 1].Item2));
            }

            return pairs;
        }

        List<T> Breed(int multiplyer, List<Tuple<T, T>> breeders)
        {
            List<T> offspring = new List<T>();
            // Each round crossbreeds every pair once, in order, so the result holds multiplyer ×
            // breeders.Count offspring; for example 3 rounds of 2 pairs give 6.
            for (int i = 0; i < multiplyer; i++)
            {
                foreach (var p in breeders)
                {
                    offspring.Add(p.Item1.Crossbreed(p.Item2));
                }
            }

            return offspring;
        }
    }
}
