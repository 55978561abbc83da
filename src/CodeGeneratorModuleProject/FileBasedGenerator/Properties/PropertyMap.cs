/*
 * Maps each PropertyType to the args positions that hold its cells. PropertyGenerator reads
 * args[1] as the type, so positions start at 2.
 */
using System;
using System.Collections.Generic;

namespace VELRATOR.CodeGeneratorModuleProject.FileBasedGenerator.Properties
{
    public static class PropertyMap
    {
        /// <summary>
        /// Var type, field name and property name sit at positions 2, 3 and 4. Three entries share
        /// this object, so editing it changes all three.
        /// </summary>
        public static Dictionary<PropertyField,int> defaultPropMap = new Dictionary<PropertyField,int>() 
        { 
            { PropertyField.VarType, 2 }, 
            {PropertyField.FieldName,3 }, 
            { PropertyField.PropertyName,4} 
        };

        public static List<TypesToParams<PropertyType,PropertyField>> Map = new List<TypesToParams<PropertyType, PropertyField>>();
        /// <summary>
        /// Runs after the field initializers, so defaultPropMap is set before it is referenced.
        /// </summary>
        static PropertyMap()
        {
			// Auto has no backing field, so its property name moves up to position 3.
			Map.AddRange( new List<TypesToParams<PropertyType, PropertyField>>()
            {
                new TypesToParams<PropertyType,PropertyField>() 
                { 
                    Type = PropertyType.PropertyStructure, FieldsMap = PropertyMap.defaultPropMap 
                },
                new TypesToParams<PropertyType,PropertyField>() 
                { 
                    Type = PropertyType.CRL, FieldsMap = PropertyMap.defaultPropMap 
                },
                new TypesToParams<PropertyType,PropertyField>() 
                { 
                    Type = PropertyType.BindableBase, FieldsMap = PropertyMap.defaultPropMap 
                },
                new TypesToParams<PropertyType,PropertyField>() 
                { 
                    Type = PropertyType.Auto, FieldsMap = new Dictionary<PropertyField,int>() 
                    {
                        { PropertyField.VarType, 2 }, 
                        { PropertyField.PropertyName,3}
                    }
                }
            } );
        }

    }
}
