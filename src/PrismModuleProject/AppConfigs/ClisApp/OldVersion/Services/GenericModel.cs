using VELRATOR.ModelModuleProject.ClisModel;
using System;
using System.Collections.Generic;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services
{
    public static class GenericModel
    {
        /// <summary>
        /// Returns predicate for Animal, Sample and Test
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static Func<T, bool> IdStrPredicate<T>(T obj) where T : class
        {
            // The predicate compares by the business identifier, IdStr, LabNr or TestId, rather
            // than by reference, so a separate instance with the same identifier also matches.
            if (obj is Animal)
            {
                return item => (item as Animal).IdStr == (obj as Animal).IdStr;
            }
            else if (obj is Sample)
            {
                return item => (item as Sample).LabNr == (obj as Sample).LabNr;
            }
            else if (obj is Test)
            {
                return item => (item as Test).TestId == (obj as Test).TestId;
            }
            // Any other type yields a null predicate, so callers must check the result before
            // using it.
            return null;
        }
        /// <summary>
        /// Returns predicate for Animal, Sample, Test
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="obj"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public static Func<T, bool> IdStrPredicate<T>(T obj, string id) where T : class
        {
            if (obj is Animal)
            {
                return item => (item as Animal).IdStr == id;
            }
            else if (obj is Sample)
            {
                return item => (item as Sample).LabNr == id;
            }
            else if (obj is Test)
            {
                return item => (item as Test).TestId == id;
            }
            return null;
        }
        /// <summary>
        /// Returns predicate for Animal, Sample and Test
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="id"></param>
        /// <returns></returns>
        public static Func<T, bool> IdStrPredicate<T>(string id) where T : class
        {
            // The type is matched by its short name only, so a different class that happens to be
            // named Animal, Sample or Test takes these branches and fails at the cast.
            string name = typeof(T).Name;
            if (name == "Animal")
            {
                return item => (item as Animal).IdStr == id;
            }
            else if (name == "Sample")
            {
                return item => (item as Sample).LabNr == id;
            }
            else if (name == "Test")
            {
                return item => (item as Test).TestId == id;
            }
            return null;
        }
        /// <summary>
        /// returns id of Animal, Sample, Test, name of SampleType, Breeder
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static string ObjectId<T>(T obj) where T : class
        {
            // SampleType and Breeder are identified here by Name, and any other type gives null.
            if (obj is Animal)
            {
                return (obj as Animal).IdStr;
            }
            else if (obj is Sample)
            {
                return (obj as Sample).LabNr;
            }
            else if (obj is Test)
            {
                return (obj as Test).TestId;
            }
            else if (obj is SampleType)
            {
                return (obj as SampleType).Name;
            }
            else if (obj is Breeder)
            {
                return (obj as Breeder).Name;
            }
            return null;
        }
        /// <summary>
        /// returns
        /// For Animal, Sample collection of sample objects
        /// For Sample, Test collection of Test objects
        /// For Test, Sample collection of Sample objects
        /// Otherwise null
        /// </summary>
        /// <typeparam name="P"></typeparam>
        /// <typeparam name="C"></typeparam>
        /// <param name="parent"></param>
        /// <returns></returns>
        public static List<C> ObjectChildren<P, C>(P parent) where P : class where C : class
        {
            if (parent is Animal)
            {
                // The "as List<C>" cast yields null when C does not match the actual element type
                // or when the collection is not a List, so C must agree with the parent type.
                return (parent as Animal).Samples as List<C>;
            }
            else if (parent is Sample)
            {
                return (parent as Sample).Tests as List<C>;
            }
            else if (parent is Test)
            {
                // A Test has a single Sample, so it is wrapped in a one-element list to fit the
                // same shape as the other branches.
                return new List<Sample>() { (parent as Test).Sample } as List<C>;
            }
            return null;
        }
        /// <summary>
        /// returns
        /// For Animal, Test children of the Sample child
        /// For Sample, Animal of the Test child's Sample
        /// For Test, Animal of the Sample child
        /// Otherwise null
        /// </summary>
        /// <typeparam name="P"></typeparam>
        /// <typeparam name="C"></typeparam>
        /// <typeparam name="T"></typeparam>
        /// <param name="parent"></param>
        /// <param name="child"></param>
        /// <returns></returns>
        public static List<T> GrandChildren<P, C, T>(P parent, C child) where P : class where C : class where T : class
        {
            // The child must already be of the type that the parent implies, since "as" on a wrong
            // type gives null and the member access then throws.
            if (parent is Animal)
            {
                return (child as Sample).Tests as List<T>;
            }
            else if (parent is Sample)
            {
                return new List<Animal>()
                {
                    (child as Test).Sample.Animal} as List<T>;
            }
            else if (parent is Test)
            {
                return new List<Animal>()
                {
                    (child as Sample).Animal} as List<T>;
            }
            return null;
        }

        /// <summary>
        /// Returns animal which is parent of sample
        /// </summary>
        /// <typeparam name="P"></typeparam>
        /// <typeparam name="C"></typeparam>
        /// <typeparam name="T"></typeparam>
        /// <param name="parent"></param>
        /// <returns></returns>
        public static List<T> GrandChildren<P, C, T>(P parent) where P : class where C : class where T : class
        {
            // Only a Sample parent is handled, returning its Animal as a single-element list, and
            // every other type returns null.
            if (parent is Sample)
            {
                return new List<Animal>()
                {
                    (parent as Sample).Animal} as List<T>;
            }
            return null;
        }
    }
}
