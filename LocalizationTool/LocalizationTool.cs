/*
 * Reads a localization XML file from the application's startup folder into static lists the first
 * time the class is used, then serves translated strings from those lists. The root element gives
 * the language. A messages section gives name/text pairs, and a forms section gives each form's
 * title and control texts. A control node that has child nodes also yields a separate entry of its
 * own, which is used for ListView column headers. The localize methods find controls by name and
 * overwrite their Text, and every name lookup ignores case and takes the first match.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using System.Linq;
using System.IO;

namespace LocalizationTool
{
	public class LocalizationTool
	{
		/// <summary>
		/// Any failure while loading is swallowed, so lookups then work only against what was added
		/// before the error, and entries that are missing are simply not applied.
		/// </summary>
		static LocalizationTool()
		{
			m_messages = new List<PairItem>();
			m_forms = new List<ControlContent>();
			m_items = new List<ControlContent>();
			try
			{
				load();
			}
			catch (Exception)
			{
			}
		}
		public static string cfigName = "";
		public static string strLanguage = "";
		static List<PairItem> m_messages = null;
		static List<ControlContent> m_forms = null;
		static List<ControlContent> m_items = null;

		/// <summary>
		/// Clears the three lists before reading, so calling this again replaces the data rather
		/// than appending to it; a missing section or attribute throws and leaves the lists partly
		/// filled.
		/// </summary>
		internal static void load()
		{
			m_messages.Clear();
			m_forms.Clear();
			m_items.Clear();
			cfigName = "Settings_Localization.xml";
			string path = Path.Combine(Application.StartupPath, cfigName);
			if (!File.Exists(path))
			{
				throw new Exception("File not found: Settings_Localization.xml");
			}
			try
			{
				XmlDocument doc = new XmlDocument();
				doc.Load(path);
				XmlNode xNode = doc.DocumentElement;
				strLanguage = readNodeAttribute(xNode, "language");

				XmlNode xMsgNode = xNode.SelectSingleNode("messages");
				if (xMsgNode == null) throw new Exception("Node not found in Settings_Localization.xml: messages");

				string n = "", t = "";
				foreach (XmlNode msgNode in xMsgNode.ChildNodes)
				{
					n = readNodeAttribute(msgNode, "name");
					t = readNodeAttribute(msgNode, "text");
					m_messages.Add(new PairItem(n, t));
				}

				XmlNode xFormsNode = xNode.SelectSingleNode("forms");
				if (xFormsNode == null) throw new Exception("Node not found in Settings_Localization: forms");

				string formName = "", formTitle = "";
				foreach (XmlNode formNode in xFormsNode.ChildNodes)
				{
					formName = readNodeAttribute(formNode, "name");
					formTitle = readNodeAttribute(formNode, "text");
					ControlContent fc = new ControlContent(formName, formTitle);
					ControlContent item = null;
					// A form's child nodes are its controls; a control's own children go into the
					// flat m_items list, keyed by the control name and not grouped under the form.
					foreach (XmlNode ctrNode in formNode.ChildNodes)
					{
						formName = readNodeAttribute(ctrNode, "name");
						formTitle = readNodeAttribute(ctrNode, "text");
						fc.addControl(new PairItem(formName, formTitle));

						if (ctrNode.ChildNodes.Count > 0)
						{
							item = new ControlContent(formName, formTitle);
							string cName = "", cText = "";
							foreach (XmlNode childNode in ctrNode.ChildNodes)
							{
								cName = readNodeAttribute(childNode, "name");
								cText = readNodeAttribute(childNode, "text");

								item.addControl(new PairItem(cName, cText));
							}
							m_items.Add(item);
						}
					}
					m_forms.Add(fc);
				}
			}
			catch (Exception)
			{
				throw;
			}
		}

		private static string readNodeAttribute(XmlNode node, string attName)
		{
			if (node.Attributes[attName] != null)
			{
				// The file stores line breaks as the literal four characters backslash r backslash
				// n, and they become a real carriage return and line feed here.
				return node.Attributes[attName].Value.Replace("\\r\\n", "\r\n");
			}
			else
			{
				throw new Exception(String.Format("Attribute not found in \"{0}\"", node.InnerXml));
			}
		}

		/// <summary>
		/// Unlike getMessage, an unknown name gives false and an empty message.
		/// </summary>
		public static bool TryGetMessage(string messageName, out string message)
		{
			message = "";
			var query = from m in m_messages
						where String.Compare(m.name, messageName, true) == 0
						select m;
			if (query.Count() > 0)
			{
				message = query.First().text;
				return true;
			}
			else
			{
				return false;
			}
		}

		public static string getMessage(string messageName)
		{
			var query = from m in m_messages
						where String.Compare(m.name, messageName, true) == 0
						select m;
			if (query.Count() > 0) return query.First().text;
			// An unknown name falls back to the name itself, so a missing entry shows its key
			// instead of failing.
			return messageName;
		}

		public static void localizeForm(System.Windows.Forms.Form form)
		{
			ControlContent fc = null;
			var query = from m in m_forms
						where String.Compare(m.name, form.Name, true) == 0
						select m;
			if (query.Count() > 0) fc = query.First();
			if (fc == null) return;

			form.Text = fc.text;
			
			foreach (PairItem pi in fc.controls)
			{
				// Searches nested containers too, and every control with that name gets the same
				// text.
				Control[] ctrs = form.Controls.Find(pi.name, true);
				if (ctrs != null)
				{
					foreach (Control ctl in ctrs)
					{
						// A ListView keeps its own Text. Its columns take their texts from the
						// m_items entry named after the ListView, with each entry name compared
						// against a column's DisplayIndex, so an entry named "1" retitles the
						// column shown second.
						if (ctl is ListView)
						{
							ListView item_show = ctl as ListView;
							ControlContent cc = null;
							var cquery = from m in m_items
										 where String.Compare(m.name, item_show.Name, true) == 0
										 select m;
							if (cquery.Count() > 0)
							{
								cc = cquery.First();
							}
							if (cc == null) continue;
							foreach (PairItem cpi in cc.controls)
							{
								for (int i = 0; i < item_show.Columns.Count; i++)
								{
									if (cpi.name == item_show.Columns[i].DisplayIndex.ToString())
									{
										item_show.Columns[i].Text = cpi.text;
									}
								}
							}
						}
						else
						{
							ctl.Text = pi.text;
						}
					}
				}
			}
		}

		/// <summary>
		/// Finds the entry by the control's runtime type name rather than its Name. Only the child
		/// controls change, not the control's own Text, and ListViews get no column handling here.
		/// </summary>
		public static void localizeUserControl(Control control)
		{
			ControlContent fc = null;
			var query = from m in m_forms
						where String.Compare(m.name, control.GetType().Name, true) == 0
						select m;
			if (query.Count() > 0) fc = query.First();
			if (fc == null) return;

			foreach (PairItem pi in fc.controls)
			{
				Control[] ctrs = control.Controls.Find(pi.name, true);
				if (ctrs != null)
				{
					foreach (Control ctl in ctrs) ctl.Text = pi.text;
				}
			}
		}

		private struct PairItem
		{
			public string name;
			public string text;
			public PairItem(string name, string text)
			{
				this.name = name;
				this.text = text;
			}
		}

		private class ControlContent
		{
			public string name { get; private set; }
			public string text { get; private set; }

			List<PairItem> m_controls = null;
			/// <summary>
			/// Builds a new array on each read, so callers cannot alter the stored list.
			/// </summary>
			public PairItem[] controls { get { return m_controls.ToArray(); } }

			public ControlContent(string formName, string formTitle)
			{
				name = formName;
				text = formTitle;
				m_controls = new List<PairItem>();
			}

			public void addControl(PairItem controlItem)
			{
				m_controls.Add(controlItem);
			}
		}
	}
}
