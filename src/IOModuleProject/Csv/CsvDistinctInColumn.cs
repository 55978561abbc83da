/*
 * Reads a CSV through a DistinctInColumnImporter and exposes the distinct values each of its
 * processors gathered. Call Run before Result so the processors hold data.
 */
using System.Collections.Generic;
using System.Windows;
using VELRATOR.IOModuleProject.Csv.Import;
using VELRATOR.ModelModuleProject.ClisModel;

namespace VELRATOR.IOModuleProject.Csv
{
	public class CsvDistinctInColumn
    {
        public ImportCsv import;

        public CsvDistinctInColumn()
        {
            import = new DistinctInColumnImporter();
        }

        public void Run()
        {
            import.Import();
        }
        
        public List<string> Result(int i)
        {
        	var list = import.Procesors;
        	// Each processor is cast to DistinctValuesList. With three processors, i = 3 or i = -1
        	// returns null.
        	if(i < list.Count && i>=0)
        	{
        		return ((DistinctValuesList)list[i]).Distinct;
        	}
        	else return null;	
        }
    }
}
