using System;
using System.IO;
using System.Collections;

namespace LicenseLogAnalysis
{
	/// <summary>
	/// Summary description for ProductFamily.
	/// *
	/// ProductFamily represents a collection of mapped Product and ProductOption files
	///	* It maps product and option codes to product and option names
	/// *
	/// </summary>
	[Serializable]
	public class ProductFamily
	{
		// Capacities used to specify initial hash capacity
		private const int productCap = 50;
		private const int optionCap = 100;
	
		private Hashtable products = null;			// maps codes to Product Names
		private Hashtable[] options = null;		// maps codes to Option Names

		public ProductFamily( string productFamilyDir )
		{
			// -- Read in and store the product and option files found in the family folder
			
			// --> allocate memory first for the two mappings
			products = new Hashtable ( productCap );
			// The options array is indexed directly by product code, which has ten bits (0 to 1023).
			options = new Hashtable [1024];

			int productCode = 0;		// get product code from file name
			try 
			{
				// --> Get all the files in the product/options collection folder 
				string[] productOptionFiles = Directory.GetFiles( productFamilyDir, "*.txt" );
				 
				for(int i=0; i<productOptionFiles.Length; i++ )
				{
					// --> Get the product/option id from the file name
					int index = productOptionFiles[i].LastIndexOfAny( new char[]{'\\', '/'} );
					// This keeps the text after the last separator, so "12.txt" gives 12. A name
					// like "12.a.txt" also gives 12, because only the part before the first dot is
					// parsed.
					string fileName = productOptionFiles[i].Substring( index+1);

					char [] needles = {'.'};
					string [] startNames = fileName.Split( needles );

					try 
					{
						// --> Try to parse out a productCode
						productCode = Convert.ToInt32( startNames[0] );
							
						// --> Once we've got a valid product code try to parse the file
						parseProductOptionFile( productCode,productOptionFiles[i] );

					}
					catch 
					{
						// -> If there is a problem just skip it
					}
				}
			}
			catch 
			{
			}
		}

		public Hashtable Products 
		{
			get { return products; }
			set { products = value; }
		}

		public Hashtable[] Options 
		{
			get { return options; }
			set { options = value; }
		}


		// -- parse a Product or Option File
		// -- note: the 1st line holds the product name, the rest of the file holds the option codes
		private void parseProductOptionFile(int productID, string fileName)
		{		
			FileStream fs = null;
			StreamReader sr = null;
			
			try 
			{
				string line = null;
				bool bFirstLine = true;
				int index = 0;
				int optionCode = 0;
					
				// --> Create a file stream and set up a reader
				fs = new System.IO.FileStream ( fileName, System.IO.FileMode.Open,System.IO.FileAccess.Read );
				sr = new System.IO.StreamReader( fs );
								
				while( (line = sr.ReadLine()) != null )			
				{
					// --> Load up the Product Table
					if (products == null) 
					{
						products = new Hashtable(productCap);
					}

					// -- Pop the product Name/Version
					if ( bFirstLine ) 
					{
						// Only the first line of a file names the product. A second file with the
						// same code makes Add throw, and that file is then dropped.
						products.Add( productID, line );
						bFirstLine = false;
					}
					else if (line != "")
					{						
						// --> Option Tables
						index = line.IndexOf(' ');

						// --> Try to pick off the optionCode
						try 							
						{
							// The option code is the text before the first space. A line with no
							// space gives an index of -1, so Substring throws and the line is
							// skipped.
							optionCode = Convert.ToInt32( line.Substring(0,index));

							// -- Pop the data into our mapping table
							if (options[productID] == null) 
							{
								options[productID] = new Hashtable(optionCap);
							}
							
							// A repeated option code makes Add throw, so the first name read for
							// that code is kept.
							options[productID].Add( optionCode, line.Substring(index+1));

						}
						catch
						{
							// -- if there is a problem converting to int skip for now
						}
					}
				}				
			}
			catch 
			{
			}
			finally 
			{
				// If opening the file fails, sr and fs are still null here.
				if(sr != null)
					sr.Close();
				if(fs != null)
					fs.Close();
			}
		}
	}
}
