/*
 * Static helpers for a Windows Forms management console. They cover PCI vendor and device name
 * lookup, error message boxes, tree and list view edits, XML and binary serialization, Base32 and
 * hex text conversions, and input box filters. Also included are local host name discovery, GZip
 * packing, byte array search and replace, and clock and power state formatting. LoadPciDeviceList
 * must run before GetPciDevice can return real names, since both share the PCIDevicesTable field.
 * The host name helpers and IsMono keep their answers in static fields, so only the first call
 * does the lookup.
 */
namespace ManageabilityStack
{
	using System.IO;
	using System.Resources;
	using System.Windows.Forms;
	using System.Xml.Serialization;
	using System.Runtime.Serialization.Formatters.Binary;
	using System;
	using System.Text;
	using System.Collections;
	using System.Net;
	using System.Net.NetworkInformation;
	using System.IO.Compression;

	public class Utils
	{
		/// <summary>
		/// Item for drop-down lists, carrying a numeric handle and an arbitrary tag with the text;
		/// ToString returns Text so the list control displays it.
		/// </summary>
		public class DropDownItem
		{
			public string Text = null;
			public object Tag = null;
			public int Handle = 0;
			public override string ToString() { return Text; }
			public DropDownItem() { }
			public DropDownItem(string Text, int Handle, object Tag) { this.Text = Text; this.Handle = Handle; this.Tag = Tag; }							
		}

		// PCI string lookup
		static Hashtable PCIDevicesTable = null;
		/// <summary>
		/// Builds PCIDevicesTable as a map from vendor id to a table whose key 0 holds the vendor
		/// name and whose other keys are device ids mapped to device names. A missing file returns
		/// silently and leaves any earlier table in place; an open failure shows a message box
		/// instead.
		/// </summary>
		public static void LoadPciDeviceList(FileInfo file)
		{
			if (!file.Exists) return;
			FileStream pci;
			try { pci = new FileStream(file.FullName, FileMode.Open); }
			catch (Exception ex) { FileErrorMessageBox(null, ex); return;}
			// The whole file is read at once and decoded as UTF-8; lines are split on '\n' only,
			// so a trailing '\r' stays on each line until the Trim calls below remove it.
			byte[] txtfilebuffer = new byte[(int)pci.Length];
			pci.Read(txtfilebuffer, 0, (int)pci.Length);
			pci.Close();
			string TxtFile = UTF8Encoding.UTF8.GetString(txtfilebuffer);
			string[] TextFile = TxtFile.Split(new char[] { '\n' });
			// The table is replaced before parsing begins, so an exception thrown later leaves a
			// partly filled table.
			PCIDevicesTable = new Hashtable();

			// The vendor that device lines currently attach to; it stays null until the first
			// valid vendor line, so device lines before it are ignored.
			Hashtable vendordevices = null;
			foreach (string line in TextFile)
			{
				// Lines shorter than five characters and comment lines starting with ';' are
				// skipped.
				if (line.Length < 5 || line[0] == ';') continue;
				if (line[0] == '\t')
				{
					if (vendordevices == null) continue;
					// A device line starts with a tab, so splitting on tabs gives an empty first
					// field, the id and the name; any other field count is ignored.
					string[] split = line.Split(new char[] { '\t' });
					if (split.Length == 3)
					{
						try
						{
							// The id is cut at its first space and a trailing 'h' is dropped, so
							// "1234h extra" becomes "1234".
							string hex = split[1].Trim();
							int x = hex.IndexOf(" ");
							if (x >= 0) hex = hex.Substring(0, x);
							if (hex.EndsWith("h")) hex = hex.Substring(0, hex.Length - 1);
							if (Utils.IsHex(hex))
							{
								int id = Convert.ToInt32(hex, 16);
								// Id 0 is refused because key 0 holds the vendor name, and a
								// repeated device id keeps its first name; any parse error on a
								// device line is swallowed by the empty catch.
								if ((id != 0) && (vendordevices.ContainsKey(id) == false)) vendordevices.Add(id, FilterStrEx(split[2]));
							}
						}
						catch (Exception) { }
					}
				}
				else
				{
					string[] split = line.Split(new char[] { '\t' });
					if (split.Length == 2)
					{
						// Unlike device lines, vendor lines are outside any try, so a non-hex
						// vendor id or a vendor id seen twice (Hashtable.Add) throws out of this
						// method.
						int id = Convert.ToInt32(split[0], 16);
						// A vendor id of 0 ends the current vendor, so the device lines after it
						// are skipped until the next vendor line.
						if (id == 0) { vendordevices = null; continue; }
						vendordevices = new Hashtable();
						vendordevices[0] = FilterStrEx(split[1]);
						PCIDevicesTable.Add(id, vendordevices);
					}
				}
			}
		}
		/// <summary>
		/// Checks once whether the Mono runtime type exists and keeps the answer in MonoDetected
		/// and MonoActive, declared at the bottom of the class.
		/// </summary>
		public static bool IsMono()
		{
			if (MonoDetected) return MonoActive;
			MonoActive = (System.Type.GetType("Mono.Runtime") != null);
			MonoDetected = true;
			return MonoActive;
		}

		// Display message boxes for various common errors
		public static void ErrorMessageBox(IWin32Window parent, string call, AmtCallStatus error) { MessageBox.Show(parent, string.Format(Properties.Resources.CallError, call, error.ToString()), Properties.Resources.CallErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error); }
		/// <summary>
		/// Same dialog as the AmtCallStatus overload, taking the error as text; the CallError
		/// resource is formatted with the call name and the error.
		/// </summary>
		public static void ErrorMessageBox(IWin32Window parent, string call, string error) { MessageBox.Show(parent, string.Format(Properties.Resources.CallError, call, error), Properties.Resources.CallErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error); }
		/// <summary>
		/// Shows the exception message under the file error title; LoadPciDeviceList calls it with
		/// a null parent.
		/// </summary>
		public static void FileErrorMessageBox(IWin32Window parent, Exception ex) { MessageBox.Show(parent, ex.Message, Properties.Resources.FileCallErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error); }

		// Get a PCI vendor & device by ID
		public static bool GetPciDevice(int vendorid, int deviceid, out string vendor, out string device)
		{
			// Both outputs first get the "unknown" resource strings with the decimal id, so
			// callers always receive text. The method returns true only when the device is found,
			// and vendor may already hold the real name when it returns false.
			vendor = string.Format(Properties.Resources.UnknownPciVendor, vendorid.ToString());
			device = string.Format(Properties.Resources.UnknownPciDevice, deviceid.ToString());
			if (PCIDevicesTable == null) return false;
			Hashtable vendordevices = (Hashtable)PCIDevicesTable[vendorid];
			if (vendordevices == null) return false;
			vendor = (string)vendordevices[0];
			if (vendordevices.Contains(deviceid)) { device = (string)vendordevices[deviceid]; return true; }
			return false;
		}

		// Insert a node in the right position
		public static void AddTreeNodeSorted(TreeNode root, TreeNode node)
		{
			// i tracks the insertion index; the node goes before the first child whose text sorts
			// after it, so a node with text equal to an existing child lands after that child.
			int i = 0;
			foreach (TreeNode x in root.Nodes)
			{
				if (x.Text.CompareTo(node.Text) > 0) { root.Nodes.Insert(i, node); return; }
				i++;
			}
			// Reached when the tree is empty or no child sorts after the new node.
			root.Nodes.Add(node); // Insert at bottom if all other nodes are before it
		}

		// Serialize the supplied object into a string
		public static string Serialize(object o, Type t)
		{
			// The object is written as XML to memory and the bytes are decoded as UTF-8 text;
			// Unserialize and UnSerializeFromClipboard read this form back.
			XmlSerializer serializer = new XmlSerializer(t);
			System.IO.MemoryStream saveStream = new System.IO.MemoryStream();
			serializer.Serialize(saveStream, o);
			return UTF8Encoding.UTF8.GetString(saveStream.ToArray());
		}

		// Deserialize a string into a specific type
		public static object Unserialize(string s, Type t)
		{
			// Any failure, including malformed XML or a type mismatch, yields null rather than an
			// exception.
			try
			{
				System.IO.MemoryStream saveStream = new System.IO.MemoryStream();
				byte[] buf = UTF8Encoding.UTF8.GetBytes(s);
				saveStream.Write(buf, 0, buf.Length);
				saveStream.Seek(0, SeekOrigin.Begin);
				XmlSerializer serializer = new XmlSerializer(t);
				return serializer.Deserialize(saveStream);
			}
			catch(Exception) { return null; }
		}

		// Serialize the supplied object into a byte array
		public static byte[] SerializeBinary(object o)
		{
			// Uses BinaryFormatter, so the object graph must be marked serializable;
			// UnserializeBinary reverses it and returns null on any error.
			BinaryFormatter serializer = new BinaryFormatter();
			MemoryStream saveStream = new MemoryStream();
			serializer.Serialize(saveStream, o);
			return saveStream.ToArray();
		}

		// Deserialize a byte array into an object
		public static object UnserializeBinary(byte[] buf)
		{
			try
			{
				MemoryStream saveStream = new MemoryStream();
				saveStream.Write(buf, 0, buf.Length);
				saveStream.Seek(0, SeekOrigin.Begin);
				BinaryFormatter serializer = new BinaryFormatter();
				return serializer.Deserialize(saveStream);
			}
			catch (Exception) { return null; }
		}

		// Copy an object into clipboard
		public static void SerializeToClipboard(object o, Type t)
		{
			XmlSerializer serializer = new XmlSerializer(t);
			System.IO.MemoryStream saveStream = new System.IO.MemoryStream();
			serializer.Serialize(saveStream, o);
			// The second argument keeps the data on the clipboard after the application exits.
			Clipboard.SetDataObject(UTF8Encoding.UTF8.GetString(saveStream.ToArray()), true);
		}

		// Deserialize an XML string from clipboard
		public static object UnSerializeFromClipboard(Type t)
		{
			try
			{
				IDataObject ido = Clipboard.GetDataObject();
				string clipboard = (string)ido.GetData(typeof(string));
				// String requests return the raw clipboard text without any XML check.
				if (t == typeof(string)) return clipboard;
				// Only text starting with an XML declaration is parsed; an empty clipboard gives a
				// null string, whose exception the catch turns into a null result.
				if (!clipboard.StartsWith("<?xml version=\"")) return null;
				System.IO.MemoryStream saveStream = new System.IO.MemoryStream();
				byte[] buf = UTF8Encoding.UTF8.GetBytes(clipboard);
				saveStream.Write(buf, 0, buf.Length);
				saveStream.Seek(0, SeekOrigin.Begin);
				XmlSerializer serializer = new XmlSerializer(t);
				return serializer.Deserialize(saveStream);
			}
			catch (Exception) { return null; }
		}

		// Get an item from the list with a given tag
		public static ListViewItem GetItemWithTag(ListView listview, object tag)
		{
			// Equals is called on each item's Tag, so every item scanned before a match must have
			// a non-null Tag.
			foreach (ListViewItem item in listview.Items)
				if (item.Tag.Equals(tag)) return item;
			return null;
		}

		// Check all items in a list view
		public static void CheckAllItems(ListView listview)
		{
			foreach (ListViewItem item in listview.Items) item.Checked = true;
		}

		// Remove all items that are checked
		public static void RemoveAllCheckedItems(ListView listview)
		{
			// Checked items are collected first and removed afterwards, because removing while
			// enumerating Items would break the enumeration.
			ArrayList deletelist = new ArrayList();
			foreach (ListViewItem l in listview.Items) if (l.Checked) deletelist.Add(l);
			foreach (ListViewItem l in deletelist) listview.Items.Remove(l);
		}

		// Get all the tag values of a given type from sub nodes
		public static ArrayList GetNodeTagsofType(TreeNode node, Type tagType)
		{
			// Only direct children are scanned, and the tag type must match exactly, so subclasses
			// of tagType are not collected.
			ArrayList list = new ArrayList();
			foreach (TreeNode innernode in node.Nodes)
			{
				if ((innernode.Tag != null) && (innernode.Tag.GetType() == tagType))
				{
					list.Add(innernode.Tag);
				}
			}
			return list;
		}

		// Convert a base32 string to bytes
		public static byte[] Base32ToBytes(string Base32)
		{
			// Remove dashes
			string Value = Base32.Replace("-","");

			// Convert base 32 to bytes
			char c;
			// Decoding packs 5 bits per character into a 16-bit window. offset counts the bits
			// already held, and shifts[offset] places the next 5 bits just below them. Once 8 or
			// more bits are held, the high byte is emitted and the low byte moves up.
			int bits = 0;
			int index = 0;
			// The result keeps only whole bytes, with leftover bits dropped; 8 characters give 5
			// bytes, and 4 characters give 2 bytes.
			byte[] result = new byte[Value.Length * 5 / 8];
			int buffer = 0;
			int offset = 0;
			int[] shifts = new int[] { 11, 10, 9, 8, 7, 6, 5, 4, 3, 2 };
			for (int i = 0; i < Value.Length; i++)
			{
				c = char.Parse(Value.Substring(i, 1));
				// 'A' to 'Z' map to 0 to 25 and '2' to '7' map to 26 to 31 ('2' is 50, minus 24);
				// any other character leaves bits as it was.
				if ((c >= 'A') && (c <= 'Z')) bits = c - 65;
				else if ((c >= '2') && (c <= '7')) bits = c - 24;
				buffer |= bits << shifts[offset];
				offset += 5;
				if (offset >= 8)
				{
					result[index] = (byte)((buffer & 0xFF00) >> 8);
					buffer &= 0xFF;
					buffer <<= 8;
					offset -= 8;
					index++;
				}
			}
			return result;
		}

		// Convert bytes into a base32 string
		public static string BytesToBase32(byte[] buf)
		{
			// Convert bytes into base 32
			StringBuilder builder = new StringBuilder();
			// index is the byte being read and offset the bit position within it (0 to 7). Each
			// step reads two bytes as a 16-bit value, masks 5 bits starting at offset and shifts
			// them down. For one byte 0xFF the output is "74": 0xFF00 at offset 0 gives 31, then
			// 28 at offset 5.
			int offset = 0;
			int index = 0;
			int value = 0;
			char[] alphabet = new char[] { 'A', 'B', 'C', 'D', 'E', 'F', 'G', 'H', 'I', 'J', 'K', 'L', 'M', 'N', 'O', 'P', 'Q', 'R', 'S', 'T', 'U', 'V', 'W', 'X', 'Y', 'Z', '2', '3', '4', '5', '6', '7' };
			int[] masks = new int[] { 0xF800, 0x7C00, 0x3E00, 0x1F00, 0x0F80, 0x07C0, 0x03E0, 0x01F0, 0x0F80 };
			int[] shifts = new int[] { 11, 10, 9, 8, 7, 6, 5, 4, 3, 2 };
			int count = 0;
			while (index < buf.Length)
			{
				value = buf[index] << 8;
				// At the last byte the second byte counts as zero, so the final character is
				// padded with zero bits and no '=' padding is written.
				if (index + 1 <= buf.GetUpperBound(0)) value += buf[index + 1];
				value &= masks[offset];
				value >>= shifts[offset];
				builder.Append(alphabet[value]);
				offset += 5;
				if (offset >= 8) { offset -= 8; index++; }
				count++;
				// A dash goes after every fourth character, but only while bytes remain, so the
				// output never ends with a dash; Base32ToBytes strips these dashes.
				if (((count % 4) == 0) && (index < buf.Length)) builder.Append("-");
			}
			return builder.ToString();
		}

		// Convert buffer into a human readable hex string
		public static string BytesToHexReadable(byte[] buf, int spacing)
		{
			// Produces a dump with an 8-digit hex address prefix, spacing bytes per line and an
			// ASCII column in which control characters show as '.'. A zero spacing falls back to
			// plain hex.
			if (spacing == 0) return BytesToHex(buf);
			if (buf == null) return "";
			StringBuilder builder = new StringBuilder(buf.Length * 3);
			int i = 0, addr = 0;
			string ascii = "";
			builder.Append("[").Append(addr.ToString("X08")).Append("] ");
			foreach (byte b in buf) 
			{
				builder.Append(b.ToString("X02")).Append(" ");
				ascii += (char.IsControl((char)b)?'.':(char)b);
				i++;
				if (((i) % spacing) == 0) 
				{
					builder.Append("  [").Append(ascii).Append("]");
					builder.Append("\r\n");
					addr += spacing;
					ascii = "";
					// The next address prefix is written only if bytes remain. An empty buffer
					// therefore returns just "[00000000] ".
					if (i != buf.Length) builder.Append("[").Append(addr.ToString("X08")).Append("] ");
				}
			}
			if ((i % spacing) != 0) 
			{
				// A short last line is padded by three spaces per missing byte so its ASCII column
				// lines up. For 5 bytes at spacing 4, the second line holds one byte and 9 spaces.
				builder.Append(' ', (spacing - (i % spacing)) * 3);
				builder.Append("  [").Append(ascii).Append("]");
				builder.Append("\r\n");
				addr += spacing;
			}
			return builder.ToString();
		}

		// Convert a byte count into a long string in kilo units
		public static string GetKiloLongString(ulong m)
		{
			// Each step divides by 1024 with integer truncation, and a unit is chosen once the
			// value is below 2048. For 3,000,000, 3,000,000/1024 = 2929, which is still 2048 or
			// more, so it is divided again to 2 and shown as megabytes.
			if (m < 2048) return string.Format(Properties.Resources.NumBytes, m);
			m /= 1024;
			if (m < 2048) return string.Format(Properties.Resources.NumKBytes, m);
			m /= 1024;
			if (m < 2048) return string.Format(Properties.Resources.NumMBytes, m);
			m /= 1024;
			if (m < 2048) return string.Format(Properties.Resources.NumGBytes, m);
			m /= 1024;
			return string.Format(Properties.Resources.NumTBytes, m);
		}

		// Convert a byte count into a short string in kilo units
		public static string GetKiloShortString(ulong m)
		{
			// Same thresholds and truncation as GetKiloLongString, formatted with the short unit
			// resources.
			if (m < 2048) return string.Format(Properties.Resources.NumB, m);
			m /= 1024;
			if (m < 2048) return string.Format(Properties.Resources.NumK, m);
			m /= 1024;
			if (m < 2048) return string.Format(Properties.Resources.NumM, m);
			m /= 1024;
			if (m < 2048) return string.Format(Properties.Resources.NumG, m);
			m /= 1024;
			return string.Format(Properties.Resources.NumT, m);
		}

		// Get all the nodes from a TreeNode
		public static TreeNode[] GetAllNodes(TreeNode rootnode)
		{
			// Returns the root followed by all descendants in depth-first pre-order.
			ArrayList list = new ArrayList();
			list.Add(rootnode);
			if (rootnode.Nodes.Count > 0) list.AddRange(GetAllNodesEx(rootnode));
			return (TreeNode[])list.ToArray(typeof(TreeNode));
		}
		private static TreeNode[] GetAllNodesEx(TreeNode node)
		{
			ArrayList list = new ArrayList();
			foreach (TreeNode innernode in node.Nodes)
			{
				list.Add(innernode);
				if (innernode.Nodes.Count > 0) list.AddRange(GetAllNodesEx(innernode));
			}
			return (TreeNode[])list.ToArray(typeof(TreeNode)); 
		}

		// Get all the tag values of a given type from sub nodes
		public static ArrayList GetNodeTagsofTypeRec(TreeNode node, Type tagType)
		{
			// Unlike GetNodeTagsofType this descends into the tree, but the root's own tag is
			// never checked.
			ArrayList list = new ArrayList();
			GetNodeTagsofTypeRecEx(ref list, node, tagType);
			return list;
		}
		private static void GetNodeTagsofTypeRecEx(ref ArrayList list, TreeNode node, Type tagType)
		{
			foreach (TreeNode innernode in node.Nodes)
			{
				if ((innernode.Tag != null) && (innernode.Tag.GetType() == tagType))
				{
					list.Add(innernode.Tag);
				}
				else
				{
					// Only non-matching nodes are searched further, so nodes below a matching node
					// are never collected.
					GetNodeTagsofTypeRecEx(ref list, innernode, tagType);
				}
			}
		}

		// Remove \0 termination
		public static string FilterStrEx(string s)
		{
			if (s == null) return null;
			if (s.IndexOf('\0') >= 0) s = s.Substring(0, s.IndexOf('\0'));
			s = s.Replace("(R)", "" + (char)174 /* [R] */).Replace("(C)", "" + (char)169 /* [C] */).Trim();
			return s;
		}

		// Remove \0 termination
		public static string FilterStr(string s)
		{
			// Same cleanup as FilterStrEx, but an empty result becomes the NotSpecified resource
			// string.
			if (s == null) return null;
			if (s.IndexOf('\0') >= 0) s = s.Substring(0, s.IndexOf('\0'));
			s = s.Replace("(R)", "" + (char)174 /* [R] */).Replace("(C)", "" + (char)169 /* [C] */).Trim();
			if (s.Length == 0) s = Properties.Resources.NotSpecified;
			return s;
		}

		// Fix Name up the best we can
		public static void FilterAmtName(TextBox textbox)
		{
			// The selection is saved and restored because assigning Text resets the caret
			// position.
			int SelectionStart = textbox.SelectionStart;
			int SelectionLength = textbox.SelectionLength;
			textbox.Text = FilterAmtName(textbox.Text);
			textbox.SelectionStart = SelectionStart;
			textbox.SelectionLength = SelectionLength;
		}

		// Fix Name up the best we can
		public static string FilterAmtName(string name)
		{
			// Removes spaces and the characters : , < > & " first; the loop then keeps only
			// printable ASCII from '!' to '~'. The result is at most 16 characters, so "My PC:01"
			// becomes "MyPC01".
			name = name.Replace(" ", "").Replace(":", "").Replace(",", "").Replace("<", "").Replace(">", "").Replace("&", "").Replace("\"", "").Trim();
			string newname = "";
			char c;
			foreach (char x in name) 
			{
				c = x;
				if ((c>' ') && (c<127)) newname += c;
			}
			if (newname.Length > 16) newname = newname.Substring(0, 16);
			return newname;
		}

		// Wireless is a bit more lax then host name than AMT settings.
		public static string FilterWirelessProfileName(string name)
		{
			// Removes \ / : * ? < > | and quotes but keeps spaces and other characters, then cuts
			// the name to 32 characters.
			name = name.Replace("\\", "").Replace("/", "").Replace(":", "").Replace("*", "").Replace("?", "").Replace("<", "").Replace(">", "").Replace("|", "").Replace("\"", "");
			if (name.Length > 32) name = name.Substring(0, 32);
			return name;
		}

		// Convert any string into a number
		public static string FilterNumber(string number)
		{
			string numnumber = "";
			// Keeps digits only and at most five of them, so "port 16992x" becomes "16992".
			foreach (char c in number) { if ((c >= '0') && (c <= '9')) numnumber += c; }
			if (numnumber.Length > 5) numnumber = numnumber.Substring(0, 5);
			return numnumber;
		}

		// Keep only the characters allowed in IP addresses
		public static string FilterIpAddress(string number)
		{
			string numberlist = "";
			// Keeps digits, dots and colons up to 30 characters; letters, including IPv6 hex
			// letters, are dropped.
			foreach (char c in number) { if (((c >= '0') && (c <= '9')) || (c == '.') || (c == ':')) numberlist += c; }
			if (numberlist.Length > 30) numberlist = numberlist.Substring(0, 30);
			return numberlist;
		}

		// Fix the text box, keep the cursor in the same position
		public static void FilterIpAddress(TextBox textbox)
		{
			int SelectionStart = textbox.SelectionStart;
			int SelectionLength = textbox.SelectionLength;
			// A negative selection leaves the box untouched.
			if ((SelectionStart < 0) || (SelectionLength < 0)) return;
			textbox.Text = FilterIpAddress(textbox.Text);
			textbox.SelectionStart = SelectionStart;
			textbox.SelectionLength = SelectionLength;
		}

		// Get the node with the given tag
		public static TreeNode GetNodeWithTag(TreeNode root, object tag)
		{
			// Tags are compared with == on object, so only the same reference matches and equal
			// boxed values do not; only direct children are checked.
			foreach (TreeNode n in root.Nodes) { if (n.Tag == tag) return n; }
			return null;
		}
		// Get the node with the given tag, recursive
		public static TreeNode GetNodeWithTagRec(TreeNode root, object tag)
		{
			// Depth-first search that tests the root first, then each child before that child's
			// subtree.
			if (root.Tag == tag) return root;
			TreeNode r;
			foreach (TreeNode n in root.Nodes) {
				if (n.Tag == tag) return n;
				if (n.Nodes.Count > 0) { r = GetNodeWithTagRec(n, tag); if (r != null) { return r; } }
			}
			return null;
		}

		public static void CheckAllNodes(TreeNode root)
		{
			foreach (TreeNode n in root.Nodes) { n.Checked = true; }
		}
		public static void CheckAllNodesRec(TreeNode root)
		{
			// Checks every descendant, not only direct children; the root itself is not changed.
			foreach (TreeNode n in root.Nodes) { n.Checked = true; CheckAllNodesRec(n); }
		}
		public static void DeleteCheckedNodes(TreeNode root)
		{
			ArrayList deletelist = new ArrayList();
			// Checked nodes are collected before removal so the Nodes collection is not changed
			// while it is enumerated.
			foreach (TreeNode n in root.Nodes) { if (n.Checked) deletelist.Add(n); }
			foreach (TreeNode n in deletelist) { root.Nodes.Remove(n); }
		}
		public static void DeleteCheckedNodesRec(TreeNode root)
		{
			ArrayList deletelist = new ArrayList();
			foreach (TreeNode n in root.Nodes) { if (n.Checked) deletelist.Add(n); }
			foreach (TreeNode n in deletelist) { root.Nodes.Remove(n); }
			// Recursion runs only into the children that remain, so a checked node is removed
			// together with its whole subtree.
			foreach (TreeNode n in root.Nodes) { DeleteCheckedNodesRec(n); }
		}

		// Format a byte array in HEX
		public static string BytesToHex(byte[] buf)
		{
			// Two uppercase hex digits per byte, no separators; null gives an empty string.
			if (buf == null) return "";
			StringBuilder builder = new StringBuilder(buf.Length * 3);
			foreach (byte b in buf) builder.Append(b.ToString("X02"));
			return builder.ToString();
		}

		// Convert a byte array into hex
		public static string BytesToHex(byte[] buf, int spacing)
		{
			if (spacing == 0) return BytesToHex(buf);
			if (buf == null) return "";
			StringBuilder builder = new StringBuilder(buf.Length * 3);
			int i = 0;
			foreach (byte b in buf) 
			{
				builder.Append(b.ToString("X02"));
				i++;
				// A space follows every spacing bytes, including after the last group. Four bytes
				// at spacing 2 give "0102 0304 ".
				if (((i) % spacing) == 0) builder.Append(" ");
			}
			return builder.ToString();
		}

		// Test if a string in all Hex
		public static bool IsHex(string hex)
		{
			// Upper-casing first lets lowercase digits pass; an empty string returns true.
			hex = hex.ToUpper();
			foreach (char c in hex) 
			{
				if ((c<'0') || (c>'9')) if ((c<'A') || (c>'F')) return false;
			}
			return true;
		}

		// Convert a string with hex into bytes
		public static byte[] HexToBytes(string hex)
		{
			hex = hex.ToUpper();
			bool hi = true;
			byte t = 0;
			ArrayList list = new ArrayList();
			foreach (char c in hex)
			{
				// Non-hex characters are skipped, so separators such as '-' or ' ' are allowed.
				// Each high nibble is multiplied by 16 and the next digit is added to it, so
				// "0A-FF" gives {0x0A, 0xFF}. A trailing odd digit is dropped.
				if ((c>='0') && (c<='9')) t += (byte)((int)(c) - (int)('0'));
				else if ((c>='A') && (c<='F')) t += (byte)((int)(c) - (int)('A') + 10);
				else continue;
				if (hi) { t *= 16; hi = false; } 
				else { list.Add(t); t = 0; hi = true; }
			}
			return (byte[])list.ToArray(typeof(byte));
		}

		// Convert part of a byte array into a hex string, with a space every 4 bytes
		public static string BytesToHex(byte[] buf, int offset, int len)
		{
			StringBuilder builder = new StringBuilder(len / 2);
			int i = 0;
			for (int j = offset; j < (offset + len); j++)
			{
				// A space is inserted before every fourth byte after the first, grouping 8 hex
				// digits; the caller must keep offset plus len inside buf.
				if ((i != 0) && ((i % 4) == 0)) builder.Append(" ");
				builder.Append(buf[j].ToString("X02"));
				i++;
			}
			return builder.ToString();
		}

		// Return how many valid hex char's there are in the string
		public static int CountHexChars(string hex)
		{
			hex = hex.ToUpper();
			int i = 0;
			foreach (char c in hex) 
			{
				if ((c>='0') && (c<='9')) i++;
				else if ((c>='A') && (c<='F')) i++;
			}
			return i;
		}

		// Do all needed conversion on a Hex input box.
		public static void FilterHexStr(TextBox textbox)
		{
			int SelectionStart = textbox.SelectionStart;
			int SelectionLength = textbox.SelectionLength;
			textbox.Text = FilterHexStr(textbox.Text);
			textbox.SelectionStart = SelectionStart;
			textbox.SelectionLength = SelectionLength;
		}

		// Filter hex test
		public static string FilterHexStr(string hex)
		{
			// Upper-cases and keeps hex digits, dashes and spaces, which suits Base32-style dashed
			// or spaced hex input.
			hex = hex.ToUpper();
			StringBuilder builder = new StringBuilder();
			foreach (char c in hex) 
			{
				if ((c>='0') && (c<='9')) builder.Append(c);
				else if ((c>='A') && (c<='F')) builder.Append(c);
				else if ((c=='-') || (c==' ')) builder.Append(c);
			}
			return builder.ToString();
		}

		// Convert an IpAddress into an integer
		public static uint GetIpAddr(IPAddress addr)
		{
			byte[] bytes = addr.GetAddressBytes();
			return (uint)(bytes[3]) + (((uint)bytes[2])<<8) + (((uint)bytes[1])<<16) + (((uint)bytes[0])<<24);
		}

		// Check to see if the WPA Passphrase is valid
		public static bool CheckPassPhrase(string passPhrase) {
			// Accepts 8 to 63 characters. Every character must be printable ASCII other than ':',
			// ',' and '"'. The phrase needs at least one digit, one symbol, one lowercase and one
			// uppercase letter; "Passw0rd!" passes.
			if ((passPhrase.Length < 8) || (passPhrase.Length > 63)) return false;
			bool allctrl = true;
			bool num = false;
			bool nonAlphaNum =false;
			bool lower = false;
			bool upper = false;
			foreach (char c in passPhrase)
			{
				if (((c < ' ') || (c > '~')) || ((c == ':') || (c == ',') || (c == '"'))) allctrl = false;
				if ((c >= '0') && (c <= '9')) num = true;
				// Symbols are the printable punctuation ranges. Space and '_' do not count as
				// symbols, although space is allowed.
				if ((((c > ' ') && (c < '0')) || ((c > '9') && (c < 'A')) || ((c > 'Z') && (c < '_')) || (c == '`')) || ((c > 'z') && (c < 127))) nonAlphaNum = true;
				if ((c >= 'a') && (c <= 'z')) lower = true;
				if ((c >= 'A') && (c <= 'Z')) upper = true;
			}
			if ((allctrl == true) && (num != false) && (nonAlphaNum != false) && (lower != false) && (upper != false)) return true;
			return false;
		}

		static string GetLocalFqdnCache = null;
		public static string GetLocalFqdn()
		{
			// Only a successful answer is cached; "localhost" and null results are recomputed on
			// the next call.
			if (GetLocalFqdnCache != null) return GetLocalFqdnCache;
			IPHostEntry hostipinfo = null;
			try { hostipinfo = Dns.GetHostEntry(""); } catch (Exception) { }
			// A host name counts as fully qualified only if it contains a dot after its first
			// character.
			if ((hostipinfo != null) && (hostipinfo.HostName.IndexOf(".") > 0)) { GetLocalFqdnCache = hostipinfo.HostName; return GetLocalFqdnCache; }
			try
			{
				NetworkInterface[] computerProperties = NetworkInterface.GetAllNetworkInterfaces();
				// With no network interfaces the method returns null instead of "localhost".
				if (computerProperties.Length == 0) return null;
				foreach (NetworkInterface iface in computerProperties)
				{
					string domainname = iface.GetIPProperties().DnsSuffix;
					// The first interface with a non-empty DNS suffix supplies the domain added to
					// the bare host name.
					if ((domainname != null) && (domainname.Length > 0)) { GetLocalFqdnCache = Dns.GetHostName() + "." + domainname; return GetLocalFqdnCache; }
				}
			}
			catch (Exception) { }
			return "localhost";
		}

		static string GetLocalConnectFqdnCache = null;
		public static string GetLocalConnectFQDN()
		{
			if (GetLocalConnectFqdnCache != null) return GetLocalConnectFqdnCache;
            string localFqdn = GetLocalFqdn();
			// Validate if data can be resolved
			IPAddress[] addresses = null;
			// If the name does not resolve, or is null, the exception is swallowed, addresses
			// stays null and "localhost" is used.
			try { addresses = Dns.GetHostAddresses(localFqdn); } catch (Exception) { }
			if (addresses == null) localFqdn = "localhost";
			// Whatever name results, including "localhost", is cached for the process lifetime.
			GetLocalConnectFqdnCache = localFqdn;
			return GetLocalConnectFqdnCache;
		}

		// Compress a byte buffer with GZip, prefixed with the original length
		public static byte[] Compress(byte[] buffer)
		{
			// Compress the data
			MemoryStream ms = new MemoryStream();
			// leaveOpen is true so that closing the GZip stream, which flushes its final block,
			// keeps the memory stream readable.
			GZipStream zs = new GZipStream(ms, CompressionMode.Compress, true);
			zs.Write(buffer, 0, buffer.Length);
			zs.Close();
			ms.Position = 0;
			byte[] r = new byte[ms.Length];
			ms.Read(r, 0, r.Length);
			byte[] p = new byte[r.Length + 4];
			System.Buffer.BlockCopy(r, 0, p, 4, r.Length);
			// The output starts with the uncompressed length as 4 bytes in BitConverter byte
			// order, followed by the GZip data; Decompress reads this prefix.
			System.Buffer.BlockCopy(BitConverter.GetBytes(buffer.Length), 0, p, 0, 4);
			return p;
		}

		// Decompress a byte buffer with GZip
		public static byte[] Decompress(byte[] gzBuffer)
		{
			MemoryStream ms = new MemoryStream();
			int msgLength = BitConverter.ToInt32(gzBuffer, 0);
			// Lengths above 5,000,000 bytes return null, before any buffer is allocated.
			if (msgLength > 5000000) return null;
			ms.Write(gzBuffer, 4, gzBuffer.Length - 4);
			byte[] buffer = new byte[msgLength];
			ms.Position = 0;
			GZipStream zs = new GZipStream(ms, CompressionMode.Decompress);
			int total = 0, n;
			while ((total < buffer.Length) && ((n = zs.Read(buffer, total, buffer.Length - total)) > 0)) total += n;
			return buffer;
		}

		// Find a byte array withing another byte array
		public static int FindInByteArray(byte[] Haystack, byte[] Needle)
		{
			// Needle must hold at least one byte. After a partial match fails, i jumps back to the
			// match start, so the scan resumes one byte later. For haystack {1,1,2} and needle
			// {1,2}, the mismatch at index 1 restarts from index 1 and returns 1; -1 means not
			// found.
			int index = -1;
			int posHaystack = -1;
			int posNeedle = 0;
			for (int i = 0; i < Haystack.Length; i++)
			{
				if (Haystack[i] == Needle[posNeedle]) { 
					if (posNeedle == 0) posHaystack = i;
					if (posNeedle == (Needle.Length - 1)) return posHaystack;
					posNeedle++;
				} else {
					if (posNeedle > 0) i = posHaystack;
					posHaystack = -1; posNeedle = 0;
				}
			}
			return index;
		}

		// Replace part of a byte array
		public static byte[] ReplaceInByteArray(byte[] original, int ptr, int len, byte[] replacement)
		{
			// Builds a new array of the bytes before ptr, the replacement (nothing if null) and
			// the bytes after ptr+len.
			MemoryStream buf = new MemoryStream();
			buf.Write(original, 0, ptr);
			if (replacement != null) buf.Write(replacement, 0, replacement.Length);
			buf.Write(original, ptr + len, original.Length - (ptr + len));
			return buf.ToArray();
		}

		// Replace all instances of the target in a byte array
		public static byte[] ReplaceAllInByteArray(byte[] original, byte[] target, byte[] replacement)
		{
			int start = 0;
			for (int ptr = FindInByteArray(original, target); ptr >= 0; ptr = FindInByteArrayFrom(original, target, start)) {
				original = ReplaceInByteArray(original, ptr, target.Length, replacement);
				// The search resumes after the inserted replacement, so a replacement containing
				// the target is not matched again. For {1,2,3,1,2} with target {1,2} and
				// replacement {9} the result is {9,3,9}.
				start = ptr + ((replacement == null) ? 0 : replacement.Length);
			}
			return original;
		}

		// Find a byte array within another byte array, starting at a given offset
		private static int FindInByteArrayFrom(byte[] Haystack, byte[] Needle, int start)
		{
			// A start equal to the length gives an empty tail and no match; only a larger start
			// returns -1 directly.
			if (start > Haystack.Length) return -1;
			byte[] tail = new byte[Haystack.Length - start];
			System.Buffer.BlockCopy(Haystack, start, tail, 0, tail.Length);
			int r = FindInByteArray(tail, Needle);
			return (r < 0) ? -1 : r + start;
		}

		// Convert a uint from AMT into a DateTime
		public static DateTime ClockToDate(uint time) {
			// The clock value counts seconds from 1970-01-01, and the result's DateTimeKind is
			// Unspecified.
			DateTime epoch = new DateTime(1970, 1, 1);
			return epoch.AddSeconds(time);
		}

		// Converts a DateTimes into a uint for AMT
		public static uint DateToClock(DateTime time) { return (uint)((time - new DateTime(1970, 1, 1)).Ticks / 10000000); }

		// Power states for an AMT device
		public static string[] PowerStatesLong =
		{
			Properties.Resources.Utils_PowerStateLong_0,  
			Properties.Resources.Utils_PowerStateLong_1,
			Properties.Resources.Utils_PowerStateLong_2,
			Properties.Resources.Utils_PowerStateLong_3,
			Properties.Resources.Utils_PowerStateLong_4,
			Properties.Resources.Utils_PowerStateLong_5,
			Properties.Resources.Utils_PowerStateLong_6,
			Properties.Resources.Utils_PowerStateLong_7,
			Properties.Resources.Utils_PowerStateLong_8,
			Properties.Resources.Utils_PowerStateLong_9,
			Properties.Resources.Utils_PowerStateLong_10,
			Properties.Resources.Utils_PowerStateLong_11,
			Properties.Resources.Utils_PowerStateLong_12,
			Properties.Resources.Utils_PowerStateLong_13,
			Properties.Resources.Utils_PowerStateLong_14,
			Properties.Resources.Utils_PowerStateLong_15,
			Properties.Resources.Utils_PowerStateLong_16,
		};

		/// <summary>
		/// Short labels parallel PowerStatesLong entry for entry, 17 each, so one state number
		/// indexes both arrays.
		/// </summary>
		public static string[] PowerStatesShort =
		{
			"S0",
			"S1",
			"S2",
			"S3",
			"S4",
			"S5",
			"S4/S5",
			"OFF",
			"S1/S3",
			"S1/S4",
			"OFF",
			"ON",
			"OFF",
			"#13",
			"#14",
			"#15",
			"N/A"
		};

		/// <summary>
		/// Cache used by IsMono; MonoActive is meaningful only once MonoDetected is true.
		/// </summary>
		static bool MonoDetected = false;
		static bool MonoActive = false;
	}
}
