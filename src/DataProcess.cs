using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using Infragistics.Win;

namespace LicenseLogAnalysis
{
	#region Log File Data Structures
	//define an entry in the log file
	[Serializable]
	public class LogEntry
	{
		private int customerEnc = 0;
		private int vendorEnc = 0;
		// Kept as ticks: Mono's SoapFormatter cannot read a DateTime field back.
		private long entryDate;
		private int family = 0;
		private int product = 0;
		private string productText = "";
		private int option = 0;
		private string optionText = "";
		private int numKeys = 0;
		private int transaction = 0;
		private int keyLife = 0;
		private string user = "";
		private string host = "";
		private string lsVer = "";
		private int numLicenses = 0;

		//constructor with all fields
		public LogEntry(int customerEnc, int vendorEnc, DateTime entryDate, int family, int product, int option, int transaction, int numKeys, int keyLife, string user, string host, string lsVer, int numLicenses)
		{
			this.customerEnc = customerEnc;
			this.vendorEnc = vendorEnc;
			this.entryDate = entryDate.Ticks;
			this.family = family;
			this.product = product;
			this.option = option;
			this.transaction = transaction;
			this.numKeys = numKeys;
			this.keyLife = keyLife;
			this.user = user;
			this.host = host;
			this.lsVer = lsVer;
			this.numLicenses = numLicenses;
		}

		//default constructor
		public LogEntry()
		{
		}

		public int Family
		{
			get
			{
				return family;
			}
			set
			{
				family = value;
			}
		}

		public int Product
		{
			get
			{
				return product;
			}
			set
			{
				product = value;
			}
		}

		// A product's id is its family and code, as "11.1"; the product list and filter use it.
		public string ProductId
		{
			get
			{
				return family + "." + product;
			}
		}

		public string ProductText
		{
			get
			{
				return productText;
			}
			set
			{
				productText = value;
			}
		}

		public int Option
		{
			get
			{
				return option;
			}
			set
			{
				option = value;
			}
		}

		public string OptionText
		{
			get
			{
				return optionText;
			}
			set
			{
				optionText = value;
			}
		}

		public int CustomerEnc
		{
			get
			{
				return customerEnc;
			}
			set
			{
				customerEnc = value;
			}
		}

		public int VendorEnc
		{
			get
			{
				return vendorEnc;
			}
			set
			{
				vendorEnc = value;
			}
		}

		public DateTime EntryDate
		{
			get
			{
				return new DateTime(entryDate);
			}
			set
			{
				entryDate = value.Ticks;
			}
		}
		public int Transaction
		{
			get
			{
				return transaction;
			}
			set
			{
				transaction = value;
			}
		}

		// A Release or Commuter CheckIn ends a checkout; its KeyLife is how long that lasted.
		public bool EndsCheckout
		{
			get
			{
				return transaction == (int)LogFile.transactionTypes.Release || transaction == (int)LogFile.transactionTypes.CommuterCheckIn;
			}
		}

		public int NumKeys
		{
			get
			{
				return numKeys;
			}
			set
			{
				numKeys = value;
			}
		}

		public int KeyLife
		{
			get
			{
				return keyLife;
			}
			set
			{
				keyLife = value;
			}
		}

		public string User
		{
			get
			{
				return user;
			}
			set
			{
				user = value;
			}
		}

		public string Host
		{
			get
			{
				return host;
			}
			set
			{
				host = value;
			}
		}

		public string LsVer
		{
			get
			{
				return lsVer;
			}
			set
			{
				lsVer = value;
			}
		}

		public int NumLicenses
		{
			get
			{
				return numLicenses;
			}
			set
			{
				numLicenses = value;
			}
		}
	}

	//class to hold the set of log entries off the entire log file
	[Serializable]
	public class LogFile
	{
		#region public delegate and event for ChartObserver(s) to 'subscribe' to
		//method signature for event handler used to 'notify' the ChartObserver to update the chart/graph data
		public delegate void UpdateChartsAndGraphsEventHandler(UpdateChartsAndGraphsArgs e);

		//The 'field-like' event declaration that the ChartObserver subscribes to
		//an instance of the above delegate or method signature can be used to
		//register method(s) with this event
		[field: NonSerialized]
		public event UpdateChartsAndGraphsEventHandler dataUpdated;
		/// <summary>
		/// Copying to a local is not done, so a handler removed on another thread between the check
		/// and the call could leave a null invocation.
		/// </summary>
		private void OnUpdatedData(UpdateChartsAndGraphsArgs e)
		{
			if(dataUpdated !=null)
			{
				dataUpdated(e);
			}
		}
		#endregion

		//define transaction types defined in Sentinel log file
		public enum transactionTypes
		{
			Issue,
			Denial,
			Release,
			QueuedTokenRequest,
			QueueTokenDenial,
			EngageLog,
			ConvertLog,
			QueueTokenReleased,
			CommuterCheckOut,
			CommuterCheckIn
		}

		private Infragistics.Win.ValueList userList = new Infragistics.Win.ValueList();
		private string selectedUser = "All";

		private Infragistics.Win.ValueList hostList = new Infragistics.Win.ValueList();
		private string selectedHost = "All";

		private Infragistics.Win.ValueList productList = new Infragistics.Win.ValueList();
		private string selectedProduct = "All";

		private Infragistics.Win.ValueList optionList = new Infragistics.Win.ValueList();
		private string selectedOption = "All";

		private DateRange fileDateRange = null;
		private DateRange filterDateRange = null;

		private ArrayList logFile = null; //array that holds the log file

		/// <summary>
		/// Indexed by the transactionTypes values, so both must keep the same order and count.
		/// </summary>
		public string[] transactionDescriptions = new string[]{"Issue", "Denial", "Release", "Queued Token Request", "Queued Token Denial", "Engage Log (Client is engaged)", "Convert Log (Convert qKey to Key)","Queue Token Released", "Commuter CheckOut", "Commuter CheckIn"};

		private Hashtable productFamilies = null;

		public LogFile()
		{
			//parse the product option files
			findProductOptions();
		}
		public Infragistics.Win.ValueList users
		{
			get
			{
				return userList;
			}
		}
		public Infragistics.Win.ValueList hosts
		{
			get
			{
				return hostList;
			}
		}

		public Infragistics.Win.ValueList products
		{
			get
			{
				return productList;
			}
		}

		public Infragistics.Win.ValueList options
		{
			get
			{
				return optionList;
			}
		}

		public DateRange fileDates
		{
			get
			{
				return fileDateRange;
			}
		}

		public DateRange filterDates
		{
			get
			{
				return filterDateRange;
			}
			set
			{
				filterDateRange = value;

				//notify charts/graphs
				OnUpdatedData(new UpdateChartsAndGraphsArgs(this));
			}
		}

		public ArrayList filteredLogFile
		{
			get
			{
				// Fresh list on every read; the result is a copy of the matching entries, not a
				// live view.
				ArrayList filteredLogFile = new ArrayList(Int16.MaxValue);
				LogEntry entry;

				IEnumerator enumerator = logFile.GetEnumerator();
				while(enumerator.MoveNext())
				{
					entry = (LogEntry)enumerator.Current;
					if((selectedUser == "All") || (selectedUser == entry.User))
					{
						if((selectedHost == "All") || (selectedHost == entry.Host))
						{
							if(selectedProduct != "All")
							{
								// Product and option filters compare against the ids as text,
								// because the list DataValues hold the ids, not the display names.
								if(selectedProduct != entry.ProductId)
									continue;
							}
							if(selectedOption != "All")
							{
								if(selectedOption != entry.Option.ToString())
									continue;
							}
							// filterDateRange is set only by setLogFileName or filterDates, so
							// reading this property before a file is loaded fails on a null
							// logFile or range. Both ends of the range are inclusive.
							if(entry.EntryDate.CompareTo(filterDateRange.start)>= 0)
							{
								if(entry.EntryDate.CompareTo(filterDateRange.end) <= 0)
									filteredLogFile.Add(entry);
							}
						}
					}
				}
				return filteredLogFile;
			}
		}
		public string userSelect
		{
			set
			{
				if(selectedUser != value)
				{
					selectedUser = value;
					updateLists();

					//notify charts/graphs
					OnUpdatedData(new UpdateChartsAndGraphsArgs(this));
				}
			}
			get
			{
				return selectedUser;
			}
		}
		/// <summary>
		/// A newly read file starts as the first one did: the lists hold one shared "All" item
		/// and the entries of this file alone, every filter is "All", and the dates are its own.
		/// </summary>
		public void setLogFileName(string fileName)
		{
			selectedUser = selectedHost = selectedProduct = selectedOption = "All";
			fileDateRange = null;
			userList.ValueListItems.Clear();
			hostList.ValueListItems.Clear();
			productList.ValueListItems.Clear();
			optionList.ValueListItems.Clear();

			//add an "All" to the list boxes
			Infragistics.Win.ValueListItem item = new Infragistics.Win.ValueListItem();
			item.DataValue = "All";
			item.DisplayText = "All";

			userList.ValueListItems.Add(item);
			hostList.ValueListItems.Add(item);
			productList.ValueListItems.Add(item);
			optionList.ValueListItems.Add(item);

			//parse the log file and update the list boxes
			parseFile(fileName);
			// The filter starts as the same DateRange object as the file range, so changing its
			// start or end in place changes both.
			filterDateRange = fileDateRange;

			//notify charts/graphs
			OnUpdatedData(new UpdateChartsAndGraphsArgs(this)); //notify charts/graphs
		}
	
		public string hostSelect
		{
			set
			{
				if(selectedHost != value)
				{
					selectedHost = value;
					updateLists();

					//notify charts/graphs
					OnUpdatedData(new UpdateChartsAndGraphsArgs(this));
				}
			}
			get
			{
				return selectedHost;
			}
		}

		public string productSelect
		{
			set
			{
				if(selectedProduct != value)
				{
					selectedProduct = value;
					updateLists();
					// The option selection is reset after updateLists ran with the old option, so
					// the option list's SelectedIndex may still reflect the previous option until
					// the next refresh.
					selectedOption = "All";

					//notify charts/graphs
					OnUpdatedData(new UpdateChartsAndGraphsArgs(this));
				}
			}
			get
			{
				return selectedProduct;
			}
		}

		public string optionSelect
		{
			set
			{
				if(selectedOption != value)
				{
					selectedOption = value;
					updateLists();

					//notify charts/graphs
					OnUpdatedData(new UpdateChartsAndGraphsArgs(this));
				}
			}
			get
			{
				return selectedOption;
			}
		}

		private void parseFile(string logFileName)
		{
			if(logFile == null)
			{
				logFile = new ArrayList(Int16.MaxValue);
			}
			else
			{
				logFile.Clear();
			}

			string line = "";
			char[] delimiter = new char[]{' '};
			long productOptionId = 0;
			FileStream f = null;
			StreamReader s = null;

			try 
			{
				f = new FileStream(logFileName, FileMode.Open, FileAccess.Read);
				s = new StreamReader(f);

				while((line = s.ReadLine()) != null)
				{
					LogEntry item = new LogEntry();

					// Blank lines and lines starting with "#" are skipped; any other line with too
					// few fields or a bad number throws and is dropped silently by the empty catch
					// below, so one bad line never stops the file.
					if(line != "" && !line.StartsWith("#"))
					{
						try
						{
							string[] entry = line.Split(delimiter);
							item.CustomerEnc = Int32.Parse(entry[0]);
							item.VendorEnc = Int32.Parse(entry[1]);
							// Fields 4..7 are reassembled into one parseable string; field 6 goes
							// after the field-7 value, so the column order in the log differs from
							// the order DateTime.Parse reads. Parsing depends on the current
							// culture.
							DateTime dt = DateTime.Parse(entry[4] +" "+entry[5]+","+entry[7]+" "+entry[6]);
							item.EntryDate = dt;

							productOptionId = Int64.Parse(entry[10]);
							// The id packs three fields: family = id / 2^25 (33554432), product =
							// next 15 bits / 2^15 (32768), option = low 15 bits. Example: 33587205
							// gives family 1, product 1, option 5. The L suffix keeps the family
							// multiply in long so large families do not overflow int.
							item.Family = (int)(productOptionId/33554432);
							item.Product = (int)((productOptionId - item.Family*33554432L) / 32768);
							item.Option = (int)(productOptionId - (item.Family*33554432L) - (item.Product*32768));

							item.ProductText = lookupProduct(item.Family, item.Product);
							item.OptionText = lookupOption(item.Family, item.Product,item.Option);

							item.Transaction = Int32.Parse(entry[12]);
							item.NumKeys = Int32.Parse(entry[13]);
							item.KeyLife = Int32.Parse(entry[14]);
							item.User = entry[15];
							item.Host = entry[16];
							item.LsVer = entry[17];
							item.NumLicenses = Int32.Parse(entry[18]);
							
							//add it to the logFile array
							logFile.Add(item);

							//update the data display lists
							updateList(item);
						}
						catch
						{
						}
					}
				}
			}
			catch
			{
				MessageBox.Show("Unable to open log file!");
			}
			finally
			{
				if(s != null)
					s.Close();
				if(f != null)
					f.Close();
			}
		}

		private void updateList(LogEntry entry)
		{
			//update the user list
			if(userList.FindByDataValue(entry.User) == null)
			{
				Infragistics.Win.ValueListItem item = new Infragistics.Win.ValueListItem();
				item.DataValue = entry.User;
				item.DisplayText = entry.User;
				userList.ValueListItems.Add(item);
			}

			//update the host list
			if(hostList.FindByDataValue(entry.Host) == null)
			{
				Infragistics.Win.ValueListItem item = new Infragistics.Win.ValueListItem();
				item.DataValue = entry.Host;
				item.DisplayText = entry.Host;
				hostList.ValueListItems.Add(item);
			}

			//update the product list
			if(productList.FindByDataValue(entry.ProductId) == null)
			{
				Infragistics.Win.ValueListItem item = new Infragistics.Win.ValueListItem();
				item.DataValue = entry.ProductId;
				item.DisplayText = lookupProduct(entry.Family,entry.Product);
				productList.ValueListItems.Add(item);
			}

			//update the options list
			if(selectedProduct == "All")
			{
				// While every product is shown the option list holds only "All"; options are
				// listed only once a product is chosen, since option ids repeat across products.
				if(optionList.ValueListItems.Count>1)
				{
					optionList.ValueListItems.Clear();
					Infragistics.Win.ValueListItem item = new Infragistics.Win.ValueListItem();
					item.DataValue = "All";
					item.DisplayText = "All";
					optionList.ValueListItems.Add(item);
				}
			}
			else if(selectedProduct == entry.ProductId && optionList.FindByDataValue(entry.Option.ToString()) == null)
			{
				Infragistics.Win.ValueListItem item = new Infragistics.Win.ValueListItem();
				item.DataValue = entry.Option.ToString();
				item.DisplayText = lookupOption(entry.Family,entry.Product, entry.Option);
				optionList.ValueListItems.Add(item);
			}
			//update the fileDateRange
			if(fileDateRange == null)
			{
				fileDateRange = new DateRange();
				fileDateRange.start = entry.EntryDate;
				fileDateRange.end = entry.EntryDate;
			}
			else
			{
				if(entry.EntryDate.CompareTo(fileDateRange.start)<0)
				{
					fileDateRange.start = entry.EntryDate;
				}
				if(entry.EntryDate.CompareTo(fileDateRange.end)>0)
				{
					fileDateRange.end = entry.EntryDate;
				}
			}

		}

		private string lookupProduct(int familyID, int productID)
		{
			ProductFamily productFamily = null;
			if(productFamilies != null)
			{
				productFamily = (ProductFamily)productFamilies[familyID];
			}

			// Falls back to the numeric product id when the family or product has no definition.
			if((productFamily !=null) && (productFamily.Products[productID] != null))
			{
				return productFamily.Products[productID].ToString();
			}

			return productID.ToString();
		}

		private string lookupOption(int familyID, int productID, int optionID)
		{
			ProductFamily productFamily = null;
			if(productFamilies != null)
			{
				productFamily = (ProductFamily)productFamilies[familyID];
			}

			if((productFamily != null)&&(productFamily.Options[productID]!=null)&&(productFamily.Options[productID][optionID]!=null))
			{
				return (string)productFamily.Options[productID][optionID];
			}
			// The fallback joins the two ids as text with no separator, so product 1 option 23 and
			// product 12 option 3 both give "123".
			return productID.ToString()+optionID.ToString();
		}
		/// <summary>
		/// Rebuilds all four lists from the full log, then reselects the current values. Only the
		/// option list is narrowed, to the chosen product's options.
		/// </summary>
		private void updateLists()
		{
			Infragistics.Win.ValueListItem item = new Infragistics.Win.ValueListItem();
			item.DataValue = "All";
			item.DisplayText = "All";
			userList.ValueListItems.Clear();
			userList.ValueListItems.Add(item);
			hostList.ValueListItems.Clear();
			hostList.ValueListItems.Add(item);
			productList.ValueListItems.Clear();
			productList.ValueListItems.Add(item);
			optionList.ValueListItems.Clear();
			optionList.ValueListItems.Add(item);

			IEnumerator enumerator = logFile.GetEnumerator();
			while(enumerator.MoveNext())
				updateList((LogEntry)enumerator.Current);

			userList.SelectedIndex = findInValueList(userList, selectedUser);
			hostList.SelectedIndex = findInValueList(hostList, selectedHost);
			productList.SelectedIndex = findInValueList(productList, selectedProduct);
			optionList.SelectedIndex = findInValueList(optionList, selectedOption);

		}

		/// <summary>
		/// Returns the index of the matching DataValue, or the item count when nothing matches,
		/// which is one past the last item.
		/// </summary>
		private int findInValueList(Infragistics.Win.ValueList list, string item)
		{
			IEnumerator enumerator = list.ValueListItems.GetEnumerator();

			int i = 0;
			while(enumerator.MoveNext())
			{
				Infragistics.Win.ValueListItem listItem = (Infragistics.Win.ValueListItem)enumerator.Current;
				if(item == (string)listItem.DataValue)
					break;
				i++;
			}
			return i;
		}
		/// <summary>
		/// Each subfolder of the definition directory becomes one ProductFamily, keyed by the
		/// integer before the first dot in the folder name, so "11.00" and "11.00.1" both map to
		/// 11. The folder comes from the registry value, or the current directory when the key or
		/// its value is absent.
		/// </summary>
		private void findProductOptions()
		{
			int pos = 0;
			string[] split = null;
			string dir = ".\\";
			Microsoft.Win32.RegistryKey reg = Microsoft.Win32.Registry.LocalMachine;
			reg = reg.OpenSubKey(@"SOFTWARE\Agilent Technologies\WSP\Licensing");
			if(reg != null) 
			{
				// A key present without this value keeps the current directory.
				dir = reg.GetValue("ProductOptionFiles", dir).ToString();
			}
			string[] familyOptionDirs =Directory.GetDirectories(dir);
			for(int i = 0; i < familyOptionDirs.Length; i++)
			{
				// The Substring is a hack to parse 11.00.1 or 11.00 and
				// convert to the int family ID
				try
				{
					pos = familyOptionDirs[i].LastIndexOfAny(new char[]{'\\', '/'});
					split = familyOptionDirs[i].Substring(pos+1).Split(new Char[]{'.'});
					int famId =Convert.ToInt32(split[0]);
					if(productFamilies == null)
					{
						productFamilies = new Hashtable(10);
					}
					// Hashtable.Add throws on a second folder with the same family number; the
					// catch drops that folder and keeps the first one.
					productFamilies.Add(famId, new ProductFamily(familyOptionDirs[i]));
				}
				catch
				{
				}
			}
		}
	}
	//index for how entries are display from sorting by user, then product
	[Serializable]
	public class SortByUserProduct : System.Collections.IComparer
	{
		/// <summary>
		/// Orders by user, host, product text, then option text; all string compares are
		/// culture-sensitive.
		/// </summary>
		public int Compare(object x, object y)
		{
			LogEntry entry1 = (LogEntry)x;
			LogEntry entry2 = (LogEntry)y;
			int value = 0;

			//compare based on user
			value = entry1.User.CompareTo(entry2.User);
			if(0 != value)
			{
				return value;
			}

			//if user is same, compare based on host
			value = entry1.Host.CompareTo(entry2.Host);
			if(0 != value)
			{
				return value;
			}

			//if user and host are same, compare based on productText
			value = entry1.ProductText.CompareTo(entry2.ProductText);
			if(0 != value)
			{
				return value;
			}

			return entry1.OptionText.CompareTo(entry2.OptionText);
		}
	}

	//index for how entries are display from sorting by product, then user
	[Serializable]
	public class SortByProductUser : System.Collections.IComparer
	{
		/// <summary>
		/// Orders by product text, option text, user, then host.
		/// </summary>
		public int Compare(object x, object y)
		{
			LogEntry entry1 = (LogEntry)x;
			LogEntry entry2 = (LogEntry)y;
			int value = 0;

			//compare based on productText
			value = entry1.ProductText.CompareTo(entry2.ProductText);
			if(0 != value)
			{
				return value;
			}

			//if productText is same, compare based on optionText
			value = entry1.OptionText.CompareTo(entry2.OptionText);
			if(0 != value)
			{
				return value;
			}

			//if productText and optionText are same, compare based on user
			value = entry1.User.CompareTo(entry2.User);
			if(0 != value)
			{
				return value;
			}

			return entry1.Host.CompareTo(entry2.Host);
		}
	}
}
#endregion
