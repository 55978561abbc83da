/*
 * Compares this Animal with the one database Animal that has the same IdStr. Each method opens its
 * own ClisCtx, queries through QueryAll and disposes the context on return. All three throw when
 * the id matches more than one record and return false when it matches none. They differ only in
 * how they compare the two FullText values: whole-text equality, line containment, or three fixed
 * line positions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;

namespace VELRATOR.ModelModuleProject.ClisModel
{
    public partial class Animal : ICloneable, IDbId, ILabTypes<Animal>, IDictionaries, IFilter, ISlave<Sample>, 
                          ILogText, IDbQueryForMaster<Animal>, IDbQuery<Animal>, IInteractions<Animal>, IGroupInteractions<List<Animal>>,
                          ITypeCommands, ITypeStatus, IRefreshModel<Animal>, IViewResource, IDialogBuilder, ITypeDbId, 
                          ITypeParents<Animal, Animal>, IDbName, IDataErrorInfo, ITestEntity<Animal>, IStringTableConverter, IDuplicate,
                          IStringID<Animal>, IDataRowConverter
    {

 

        
        /// <summary>
        /// Returns true only when exactly one stored Animal has this IdStr and its FullText equals
        /// this one's character for character.
        /// </summary>
        public async Task<bool> IsIdenticalOnFullTextAndIdAsync()
        {
            using (var ctx = new ClisCtx())
            {
                var db_items = await (from a in QueryAll(ctx)
                                      where a.IdStr == this.IdStr
                                      select a).ToListAsync();

                // Duplicate ids are treated as a data error rather than resolved, so callers must
                // handle the exception.
                if (db_items.Count > 1) throw new Exception("More then one Animal with id"+ IdStr+"in database!");

                if(db_items.Count == 1)
                {
                    if (db_items[0].FullText == this.FullText )
                    {
                        return true;
                    }
                }

                return false;
            } 
        }

        /// <summary>
        /// Because FullText does not contain Id or link to BusinessObject
        /// each field of Every line of FullText needs to be present in
        /// each line of FUllTextString of an Animal formated for Table View
        /// </summary>
        /// <returns></returns>
        public async Task<bool> AnimalNeedsIdUpdateAsync()
        {
            using (var ctx = new ClisCtx())
            {
                var db_items = await (from a in QueryAll(ctx)
                                      where a.IdStr == this.IdStr
                                      select a).ToListAsync();

                if (db_items.Count > 1) throw new Exception("More then one Animal with id" + IdStr + "in database!");

                if (db_items.Count == 1)
                {
                    // Both texts are split on CRLF or LF with empty entries kept, so blank lines
                    // count as lines and must also match.
                    string[] id_ft = db_items[0].FullText.Split(new string[] { "\r\n", "\n" },
                                                                StringSplitOptions.None);
                    string[] str_ft = this.FullText.Split(new string[] { "\r\n", "\n" },
                                                                StringSplitOptions.None);


                    // Only a stored text with strictly fewer lines can qualify; equal line counts
                    // return false even when every line matches.
                    if (id_ft.Length < str_ft.Length)
                    {





                        // Each stored line must occur verbatim somewhere in this text, in any
                        // order; for example stored [a, b] against [b, x, a] returns true, while
                        // stored [a, z] returns false at z.
                        foreach (string id_item in id_ft)
                        {
                            string id_info = str_ft.FirstOrDefault(l => l == id_item);
                            if (id_info == null) return false;
                        }
                        return true;

                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Check if this file line is additional information in db version, there fore
        /// no db update is necesary.
        /// </summary>
        /// <returns></returns>
        public async Task<bool> AnimalNeedsFileUpdateAsync()
        {
            using (var ctx = new ClisCtx())
            {
                var db_items = await (from a in QueryAll(ctx)
                                      where a.IdStr == this.IdStr
                                      select a).ToListAsync();

                if (db_items.Count > 1) throw new Exception("More then one Sample with id" + IdStr + "in database!");

                if (db_items.Count == 1)
                {
                    // Both texts must split into at least ten lines, because indexes 8 and 9 are
                    // read below without a length check.
                    string[] id_ft = db_items[0].FullText.Split(new string[] { "\r\n", "\n" },
                                                                StringSplitOptions.None);
                    string[] str_ft = this.FullText.Split(new string[] { "\r\n", "\n" },
                                                                StringSplitOptions.None);

                    // True when the first, ninth and tenth lines agree; the other lines may differ
                    // without changing the result.
                    if (id_ft[0] == str_ft[0] && id_ft[8] == str_ft[8] && id_ft[9] == str_ft[9])
                    {
                        return true;
                    }
                }

                return false;
            }
        }

    }
}
