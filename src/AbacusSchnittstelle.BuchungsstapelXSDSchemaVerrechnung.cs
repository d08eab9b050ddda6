/*
 * Builds an accounting export for one booking month from cash appointment records and, when asked,
 * marks the exported records with a new batch number. It first resets the shared collections and
 * works out the period (dateMinThisYear to dateMaxThisYear) from today's month or from the year
 * and month combo boxes. It then fills debitorenDict from the debtor records. Without
 * nurKontodaten it walks open entries, gathers each summary or credit-note group's VAT rows into
 * dtUST, and hands them to the row builders, which collect transactions into one container task.
 * With nurKontodaten it writes cash receipt rows for paid entries and totals dunning and
 * return-debit fees. processedCashKassenbuch and processedSonderkosten record the handled entries
 * so no group is booked twice, and the final mitEntwertung step flags exactly those entries plus
 * processedCash.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Xml.Serialization;
using System.Windows.Forms;
using DevExpress.Xpo;
using K3Daten;
using K3Daten.Data;
using static K3Daten.Helpers;
using System.Globalization;
using DevExpress.XtraVerticalGrid;

namespace AbacusSchnittstelle
{
	public partial class AbacusSchnittstelle : DevExpress.XtraEditors.XtraForm
	{
		/// <summary>
		/// nurKontodaten picks one of two exclusive branches: the invoice branch (false) or the
		/// payment and fee branch (true). mitEntwertung decides whether the processed entries are
		/// written back with a batch number at the end, and it is also passed to every cash receipt
		/// row.
		/// </summary>
		void createBuchungsstapelXSDSchemaVerrechnung(bool mitEntwertung,  bool nurKontodaten = false)
		{

			setInvoiceDateSameAsCentralDate = false;

			// Clearing the run-wide dictionaries first keeps entries recorded by an earlier export
			// from suppressing rows in this run and from being flagged a second time.
			// processedCash is only read in the marking step at the end.
			allBookingInformation.KompletteBuchungen.Clear();
			processedCash.Clear();
			processedCashKassenbuch.Clear();
			processedSonderkosten.Clear();

			// A new container is created on every run, but its Task is only filled in the invoice
			// branch.
			container = new AbaConnectContainer();

			List<AbaConnectContainerTaskTransaction> transactionItems = new List<AbaConnectContainerTaskTransaction>();

			DateTime dateMinThisYear = new DateTime();
			DateTime dateMaxThisYear = new DateTime();




			string von = string.Empty;
			string bis = string.Empty;
			Header headers = new Header();
		
		

			// In current-month mode the month row comes from the position of today's month.
			// Columns 3 and 4 hold the start and end as day.month, columns 0 and 1 are appended to
			// the year for the header, and column 2 holds the month name.
			if (aktuellerMonat)
			{
				// The index is month minus one, so Monate's rows must be ordered from the first
				// month to the twelfth.
				DataRow dr = Monate.Rows[DateTime.Today.Date.Month - 1];

			
				string Jahr = DateTime.Today.Date.Year.ToString();
				// The row text plus "." plus the year gives a day.month.year string.
				// DateTime.Parse reads it with the current culture.
				d1 = DateTime.Parse(dr[3].ToString() + "." + Jahr);
				d2 = DateTime.Parse(dr[4].ToString() + "." + Jahr);

				von = dr[3].ToString();
				bis = dr[4].ToString();

				// Builds today's date as year, month and day, each padded to two digits. For
				// example, month 3 and day 7 become "03" and "07".
				string viewJahrToday = DateTime.Today.Year.ToString();
				string monthtoday = DateTime.Today.Month.ToString();
				if (monthtoday.Length == 1)
					monthtoday = "0" + monthtoday;
				string daytoday = DateTime.Today.Day.ToString();
				if (daytoday.Length == 1)
					daytoday = "0" + daytoday;

				string datestring = viewJahrToday + monthtoday + daytoday;
				// Removes the year and the dots from today's short date string to get a compact
				// day and month tag for the description. The result depends on the culture's short
				// date pattern.
				string nachweis = DateTime.Today.Date.ToShortDateString();
				nachweis = nachweis.Replace(Jahr, "");
				nachweis = nachweis.Replace(".", "");

				// The header runs from the month's start to today, not to the month end.
				headers.Datum_von = Jahr + dr[0].ToString();
				headers.Datum_bis = datestring;
				headers.Bezeichnung = "RE " + nachweis + " " + Jahr;

				// In current-month mode the lower bound is a fixed early start, so every older
				// entry that is still open falls inside the window as well.
				dateMinThisYear = DateTime.Parse("01.01.2013");
				dateMaxThisYear = DateTime.Parse(bis + Convert.ToInt16(Jahr).ToString());

			}
			else
			{

				// Missing selections end the run before any data is read. The dictionaries are
				// already cleared and the container is already new at this point.
				if (cboBuchungsJahre.SelectedItem == null || cboBuchungsJahre.SelectedItem.ToString() == string.Empty)
				{
					MessageBox.Show(TLS_Jahrauswählen);
					return;
				}
				if (cboBuchungsMonat.SelectedItem == null || cboBuchungsMonat.SelectedItem.ToString() == string.Empty)
				{
					MessageBox.Show(TLS_Monatauswählen);
					return;
				}

				// Only the row whose name matches the selected month sets d1, d2, von, bis and the
				// header. If no row matches, these keep their earlier values.
				foreach (System.Data.DataRow dr in Monate.Rows)
				{
					if (dr[2].ToString() == cboBuchungsMonat.SelectedItem.ToString())
					{
						d1 = DateTime.Parse(dr[3].ToString() + "." + cboBuchungsJahre.SelectedItem.ToString());
						// In a non-leap year the February end is forced to the 28th instead of
						// taking the row's end day.
						if (!DateTime.IsLeapYear(Convert.ToInt32(cboBuchungsJahre.SelectedItem.ToString())) &&  dr[2].ToString().ToLower().Contains("februar"))
						
							d2 = DateTime.Parse("28.02." + cboBuchungsJahre.SelectedItem.ToString());
						
						else
						d2 = DateTime.Parse(dr[4].ToString() + "." + cboBuchungsJahre.SelectedItem.ToString());

						von = dr[3].ToString();
						bis = dr[4].ToString();

						headers.Datum_von = cboBuchungsJahre.SelectedItem.ToString() + dr[0].ToString();
						headers.Datum_bis = cboBuchungsJahre.SelectedItem.ToString() + dr[1].ToString();
						headers.Bezeichnung = "RE " + dr[2].ToString() + " " + cboBuchungsJahre.SelectedItem.ToString();

					}
				}

				// In selection mode the window covers only the selected month: its start and its
				// end in the chosen year.
				dateMinThisYear = DateTime.Parse(von + Convert.ToInt16(cboBuchungsJahre.SelectedItem.ToString()).ToString());
				// February of a non-leap year ends on the 28th, as d2 does.
				if (!DateTime.IsLeapYear(Convert.ToInt32(cboBuchungsJahre.SelectedItem.ToString())) && cboBuchungsMonat.SelectedItem.ToString().ToLower().Contains("februar"))
					dateMaxThisYear = DateTime.Parse("28.02." + cboBuchungsJahre.SelectedItem.ToString());
				else
					dateMaxThisYear = DateTime.Parse(bis + Convert.ToInt16(cboBuchungsJahre.SelectedItem.ToString()).ToString());

			}

			// Resets the shared output text before any rows are built.
			buchungsstapel = string.Empty;

			// Derives the start of the current fiscal year as year, month and day. If this year's
			// fiscal start is today or later, the previous year is used. For example, a start of
			// month 7 day 1, when today falls in month 3, gives the previous year followed by
			// "0701".
			string anfangMonat = PropertiesClass.BeginnDesGeschaeftsjahres.Month.ToString();
			string anfangTag = PropertiesClass.BeginnDesGeschaeftsjahres.Day.ToString();
			string von1 = string.Empty;

			if (anfangMonat.Length == 1)
				anfangMonat = "0" + anfangMonat;
			if (anfangTag.Length == 1)
				anfangTag = "0" + anfangTag;
			string dateStart = anfangTag + "." + anfangMonat + "." + DateTime.Today.Year.ToString();

			DateTime datetimeStart = DateTime.Parse(dateStart);

			if (datetimeStart >= DateTime.Today)
			{
				von1 = (DateTime.Today.AddYears(-1)).Year.ToString() + anfangMonat + anfangTag;
			}
			else
			{
				von1 = DateTime.Today.Year.ToString() + anfangMonat + anfangTag;
			}




			// Maps each participant TNID to its debtor record. When several records share a TNID,
			// the first one enumerated is kept.
			debitorenDict.Clear();
			using (UnitOfWork uOW = globaleWerte.Instance().dbConnect.GetNewUnitOfWork())
			{
				using (XPCollection<tblDebitorenKreditorenManagement> deb = new XPCollection<tblDebitorenKreditorenManagement>(uOW))
				{

					foreach (tblDebitorenKreditorenManagement debit in deb)
					{
						if (!debitorenDict.ContainsKey(debit.RefTotblTeilnehmerDeKr.TNID))
						{
							debitorenDict.Add(debit.RefTotblTeilnehmerDeKr.TNID, debit);
						}

					}

				}

				// Invoice branch: this builds the container's single task.
				if (!nurKontodaten)
				{

					XPCollection<tblCashTermine> tpl = new XPCollection<tblCashTermine>(uOW);
					// Reloading makes the collection reflect the current database state before it
					// is filtered.
					tpl.Reload();
					IEnumerable<tblCashTermine> GetCash1 = null;

					// Selects entries with a positive amount inside the window that have an
					// originating invoice and no dunning level and are neither processed nor
					// transferred. The Where is lazy, so the nested loops below run the filter
					// again on every pass.
					GetCash1 = tpl.Cast<tblCashTermine>().Where(cash =>
					cash.CashBetrag > 0
					&& cash.Ausfuehrungstermin >= dateMinThisYear
					&& cash.Ausfuehrungstermin <= dateMaxThisYear
					&& cash.UrsprungsrechungsID > 0
					&& (cash.isProcessedCashTermine == false)
					&& cash.Mahnstufe == 0 && cash.inBuchhaltungUebertragenVerrechnungen == false);
					foreach (tblCashTermine cash in GetCash1)
					{

						// Each entry is reloaded and its transfer flag checked again, so a change
						// made since the collection was loaded is respected.
						cash.Reload();


						if (cash.inBuchhaltungUebertragenVerrechnungen == false)
						{

							bool isInvoice = false;
							string BuchungsbelegkreisForDocument = string.Empty;
							// dtUST is the shared VAT table handed to the row builders. It is
							// emptied for every entry so that rows from the previous group do not
							// carry over.
							dtUST.Rows.Clear();
							string DocumentID = string.Empty;
							bool prepareBooking = true;

							// Amounts up to 0.05 skip the normal grouping. Every entry of the same
							// summary group that is not cancelled gets a row with a fixed gross of
							// 0.01 at each of its VAT rates, or at rate 0 if it has no VAT
							// details. These entries are then booked through the paired
							// erstelleDatenzeile calls further down.
							if (cash.CashBetrag <= 0.05m)
							{
								foreach (tblCashTermine ca in GetCash1)
								{
									if (ca.GroupForSummaryInt == cash.GroupForSummaryInt && ca.entwertet == false)
									{
										if (!processedCashKassenbuch.ContainsKey(ca.AutoIDCashTermin))
										{
											processedCashKassenbuch.Add(ca.AutoIDCashTermin, ca);
											DataTable dtUStTmp = getdtUmsatzsteuerFromString(ca.UmsatzsteuerDetailBetraege);

											if (dtUStTmp.Rows.Count == 0)
											{
												string netBetrag = "0.01";
												decimal bruttoBetragConverted = Convert.ToDecimal(netBetrag, System.Globalization.CultureInfo.InvariantCulture);
												dtUST = addRowdtUmsatzsteuer(dtUST, bruttoBetragConverted, 0m, true, ca);
											}
											else
											{
												foreach (DataRow dr in dtUStTmp.Rows)
												{
													string netBetrag = "0.01";
													decimal bruttoBetragConverted = Convert.ToDecimal(netBetrag, System.Globalization.CultureInfo.InvariantCulture);
													var x = (dr["UST"].ToString());
													// The VAT text may use a decimal comma. Replacing it
													// with a dot lets the invariant culture parse it, so
													// "7,7" becomes 7.7.
													x = x.Replace(",", ".");
													decimal UStvalue = Convert.ToDecimal(x, System.Globalization.CultureInfo.InvariantCulture);

													dtUST = addRowdtUmsatzsteuer(dtUST, bruttoBetragConverted, UStvalue, true, ca);
												}
											}
										}
									}
								}
								prepareBooking = false;
							}
							// Four guarded blocks cover invoice and credit-note groups, each
							// cancelled and not cancelled. The first block that runs adds the
							// current entry to processedCashKassenbuch, so at most one block runs
							// per entry. If an earlier entry's group already took this entry, none
							// of the blocks runs and the row builders receive an empty dtUST.
							if (prepareBooking)
							{
								// Invoice groups that are not cancelled gather their members only
								// from the filtered selection GetCash1.
								if (!processedCashKassenbuch.ContainsKey(cash.AutoIDCashTermin) && cash.GroupForSummaryInt > 0 && cash.entwertet == false)
								{
									foreach (tblCashTermine ca in GetCash1)
									{


										if (ca.GroupForSummaryInt == cash.GroupForSummaryInt && ca.entwertet == false)
										{
											if (!processedCashKassenbuch.ContainsKey(ca.AutoIDCashTermin))
											{
												processedCashKassenbuch.Add(ca.AutoIDCashTermin, ca);
												DataTable dtUStTmp = getdtUmsatzsteuerFromString(ca.UmsatzsteuerDetailBetraege);
												foreach (DataRow dr in dtUStTmp.Rows)
												{

													var x = (dr["BruttoBetrag"].ToString());
													x = x.Replace(",", ".");
													var y = (dr["UST"].ToString());
													y = y.Replace(",", ".");
													decimal USTvalue = Convert.ToDecimal(y, System.Globalization.CultureInfo.InvariantCulture);
													decimal bruttovalue = Convert.ToDecimal(x, System.Globalization.CultureInfo.InvariantCulture);
													dtUST = addRowdtUmsatzsteuer(dtUST, bruttovalue, USTvalue, true, ca);
												}

											}



										}
									}

									DocumentID = "RE" + cash.GroupForSummaryInt.ToString();

									BuchungsbelegkreisForDocument = "R";
								}
								// Credit-note groups scan the whole reloaded collection tpl, so
								// group members outside the period are included. Payroll tariffs
								// are excluded. Rows are added without the entry argument.
								if (!processedCashKassenbuch.ContainsKey(cash.AutoIDCashTermin) && cash.GroupForGutschrift > 0 && cash.entwertet == false && !cash.ReferenzTeilnehmerTarif.RefIDToTarif.isPersonalabrechnung)
								{
									foreach (tblCashTermine ca in tpl)
									{

										if (ca.GroupForGutschrift == cash.GroupForGutschrift && !processedCashKassenbuch.ContainsKey(ca.AutoIDCashTermin))
										{
											processedCashKassenbuch.Add(ca.AutoIDCashTermin, ca);
											DataTable dtUStTmp = getdtUmsatzsteuerFromString(ca.UmsatzsteuerDetailBetraege);
											foreach (DataRow dr in dtUStTmp.Rows)
											{

												var x = (dr["BruttoBetrag"].ToString());
												x = x.Replace(",", ".");
												decimal bruttoBetragConverted = Convert.ToDecimal(x, System.Globalization.CultureInfo.InvariantCulture);
												var ustString = dr["UST"].ToString();
												ustString = ustString.Replace(",", ".");
												decimal UStvalue = Convert.ToDecimal(ustString, System.Globalization.CultureInfo.InvariantCulture);

												dtUST = addRowdtUmsatzsteuer(dtUST, bruttoBetragConverted, UStvalue, true);
											}

										}
									}

									DocumentID = "GU" + cash.GroupForGutschrift.ToString();
									BuchungsbelegkreisForDocument = "G";
								}

								// Cancelled invoice groups also scan tpl and take only members
								// that are cancelled too.
								if (!processedCashKassenbuch.ContainsKey(cash.AutoIDCashTermin) && cash.GroupForSummaryInt > 0 && cash.entwertet == true)
								{
									foreach (tblCashTermine ca in tpl)
									{

										if (ca.GroupForSummaryInt == cash.GroupForSummaryInt && ca.entwertet == true)
										{
											if (!processedCashKassenbuch.ContainsKey(ca.AutoIDCashTermin))
											{
												processedCashKassenbuch.Add(ca.AutoIDCashTermin, ca);
												DataTable dtUStTmp = getdtUmsatzsteuerFromString(ca.UmsatzsteuerDetailBetraege);
												foreach (DataRow dr in dtUStTmp.Rows)
												{

													var x = (dr["BruttoBetrag"].ToString());
													x = x.Replace(",", ".");
													decimal bruttoBetragConverted = Convert.ToDecimal(x, System.Globalization.CultureInfo.InvariantCulture);
													var ustString = dr["UST"].ToString();
													ustString = ustString.Replace(",", ".");
													decimal UStvalue = Convert.ToDecimal(ustString, System.Globalization.CultureInfo.InvariantCulture);

													dtUST = addRowdtUmsatzsteuer(dtUST, bruttoBetragConverted, UStvalue, true);
												}

											}



										}
									}

									DocumentID = "RE" + cash.GroupForSummaryInt.ToString();
									BuchungsbelegkreisForDocument = "R";
								}
								// Cancelled credit-note groups take every unprocessed member of
								// tpl in the group, whatever that member's own cancelled flag is.
								if (!processedCashKassenbuch.ContainsKey(cash.AutoIDCashTermin) && cash.GroupForGutschrift > 0 && cash.entwertet == true)
								{
									foreach (tblCashTermine ca in tpl)
									{

										if (ca.GroupForGutschrift == cash.GroupForGutschrift && !processedCashKassenbuch.ContainsKey(ca.AutoIDCashTermin))
										{
											processedCashKassenbuch.Add(ca.AutoIDCashTermin, ca);
											DataTable dtUStTmp = getdtUmsatzsteuerFromString(ca.UmsatzsteuerDetailBetraege);
											foreach (DataRow dr in dtUStTmp.Rows)
											{

												var x = (dr["BruttoBetrag"].ToString());
												x = x.Replace(",", ".");
												decimal bruttoBetragConverted = Convert.ToDecimal(x, System.Globalization.CultureInfo.InvariantCulture);
												var ustString = dr["UST"].ToString();
												ustString = ustString.Replace(",", ".");
												decimal UStvalue = Convert.ToDecimal(ustString, System.Globalization.CultureInfo.InvariantCulture);

												dtUST = addRowdtUmsatzsteuer(dtUST, bruttoBetragConverted, UStvalue, true);
											}

										}
									}

									DocumentID = "GU" + cash.GroupForGutschrift.ToString();
									BuchungsbelegkreisForDocument = "G";
								}
							}
							string guidOfCourse = string.Empty;
							// The course GUID is read only when the contract links to a course,
							// and otherwise stays empty.
							if (cash.ReferenzTeilnehmerTarif.GuidIDFromCourse != null)
								guidOfCourse = cash.ReferenzTeilnehmerTarif.GuidIDFromCourse.GuidKursID.ToString();
							string kurstext = string.Empty;
							string tarif = string.Empty;
							// When the course text is longer than 8 characters, the text becomes
							// the formatted course number followed by the orderer's name.
							// isInvoice becomes true only when that course timeline entry is
							// found. If it is not found, kurstext stays empty.
							if (guidOfCourse != null && guidOfCourse.Length > 8)
							{
								tblKursTimelineMainEntry main = dbLookUp.getMaintimelineByGuid(guidOfCourse);
								if (main != null)
								{
									string a1 = getFormatedString(main.Kursnummer, isTarif: true);
									kurstext = a1;


									string a2 = getFormatedString(cash.Besteller.DisplayName, isTarif: false);
									kurstext += " " + a2;


									isInvoice = true;
								}
							}
							else
							{
								// Without a course, the text is the tariff description, then "V"
								// with the contract ID, then the orderer's name.
								string b1 = getFormatedString(cash.ReferenzTeilnehmerTarif.RefIDToTarif.Description, isTarif: true);
								string b2 = getFormatedString(cash.Besteller.DisplayName, isTarif: false);
								string b3 = "V" + cash.ReferenzTeilnehmerTarif.AutoIDNMTeilnehmerTarife.ToString();
								kurstext = b1 + " " + b3 + " " + b2;
							}



							string DebitorenKontoString = string.Empty;
							string missingDebitorenKontoDebitor = string.Empty;
							string DebitorenKontoStringFinal = string.Empty;


							if (!string.IsNullOrEmpty(DebitorenKontoString))
								DebitorenKontoStringFinal = DebitorenKontoString;
							else
								DebitorenKontoStringFinal = missingDebitorenKontoDebitor;


							if (kurstext == null)
								kurstext = string.Empty;


							// getDebitorenKonto sets debKonto and debLookup, which the check below
							// reads, so this call must come first.
							getDebitorenKonto(cash);

							// When no debtor account is found, the abort rule shows a message and
							// leaves the whole method. The container task is then never set and
							// nothing is marked. Under the other rule the configured default
							// debtor account is used.
							if (debKonto == 0 && debLookup == null)
							{
								if (PropertiesClass.RegelFuerFehlendeDebitorenNummer == PropertiesForAbacus.fehlendeDebitorenNummer.AbbruchExport)
								{
									MessageBox.Show(string.Format(TLS_Exportabgebrochen, missingDebitorenKontoDebitor));
									return;
								}
								debKonto = Convert.ToInt32(PropertiesClass.StandardDebitorenKonto);
							}

							// Grouped entries become XSD transactions. Invoices are processed
							// normally and credit notes reversed, and each gets its own short code
							// for regular or cancelled and the matching group number.
							if (prepareBooking)
							{

								if (!cash.IsGutschrift)
								{
									if (cash.entwertet == false)
										erstelleDatenzeileXSDSchemaVerrechnungen(dtUST, cash, kurstext, datensatzVerarbeitung.normal, PropertiesClass.KurzAusgangsrechnung, cash.GroupForSummaryInt.ToString(), transactionItems, isInvoice);
									else
										erstelleDatenzeileXSDSchemaVerrechnungen(dtUST, cash, kurstext, datensatzVerarbeitung.normal, PropertiesClass.KurzStornoAusgangsrechnung, cash.GroupForSummaryInt.ToString(), transactionItems, isInvoice);

								}
								else
								{
									if (cash.entwertet == false)
										erstelleDatenzeileXSDSchemaVerrechnungen(dtUST, cash, kurstext, datensatzVerarbeitung.gedreht, PropertiesClass.KurzGutschrift, cash.GroupForGutschrift.ToString(), transactionItems, isInvoice);
									else
										erstelleDatenzeileXSDSchemaVerrechnungen(dtUST, cash, kurstext, datensatzVerarbeitung.gedreht, PropertiesClass.KurzStornoGutschrift, cash.GroupForGutschrift.ToString(), transactionItems, isInvoice);

								}
							}
							else
							{

								// Small-amount entries get two rows each, one normal and one
								// reversed, with the text codes. For credit notes the reversed row
								// is written first.
								if (!cash.IsGutschrift)
								{
									if (cash.entwertet == false)
									{
										erstelleDatenzeile(dtUST, cash, kurstext, datensatzVerarbeitung.normal, "ARE", cash.GroupForSummaryInt.ToString());
										erstelleDatenzeile(dtUST, cash, kurstext, datensatzVerarbeitung.gedreht, "ARE", cash.GroupForSummaryInt.ToString());
									}
									else
									{
										erstelleDatenzeile(dtUST, cash, kurstext, datensatzVerarbeitung.normal, "Storno-ARE", cash.GroupForSummaryInt.ToString());
										erstelleDatenzeile(dtUST, cash, kurstext, datensatzVerarbeitung.gedreht, "Storno-ARE", cash.GroupForSummaryInt.ToString());
									}

								}
								else
								{
									if (cash.entwertet == false)
									{
										erstelleDatenzeile(dtUST, cash, kurstext, datensatzVerarbeitung.gedreht, "GUE", cash.GroupForGutschrift.ToString());
										erstelleDatenzeile(dtUST, cash, kurstext, datensatzVerarbeitung.normal, "GUE", cash.GroupForGutschrift.ToString());
									}
									else
									{
										erstelleDatenzeile(dtUST, cash, kurstext, datensatzVerarbeitung.gedreht, "Storno-GUE", cash.GroupForGutschrift.ToString());
										erstelleDatenzeile(dtUST, cash, kurstext, datensatzVerarbeitung.normal, "Storno-GUE", cash.GroupForGutschrift.ToString());
									}
								}
							}

						}



					}
					// TaskCount counts the tasks: the single task carries all transactions.
					container.TaskCount = 1;
					// The single task carries the application and map ID from the settings and the
					// fixed ID and version strings. It holds every transaction collected in the
					// loop above.
					AbaConnectContainerTask tasks = new AbaConnectContainerTask();
					AbaConnectContainerTaskParameter paramater = new AbaConnectContainerTaskParameter();
					paramater.Application = PropertiesClass.AbacusApplication;
					paramater.Id = "Zahlungen";
					paramater.MapId = PropertiesClass.AbacusMapID;
					paramater.Version = "2013.00";
					tasks.Parameter = paramater;
					tasks.Transaction = transactionItems.ToArray();
					container.Task = tasks;

				}

				// Payment and fee branch: this builds cash receipt rows and dunning fee totals
				// instead of the container task.
				if (nurKontodaten)
				{
					IEnumerable<cashTermineWrapper> GetCash;

					// A positive StapelID selects exactly the entries of that batch, whatever
					// their dates. Otherwise the branch takes entries paid inside the window, or
					// entries with payment amount items, as long as they have no dunning level and
					// are not yet transferred to cash.
					if (StapelID > 0)
					{
						GetCash = CashLoaders.Instance().cashWrapperListBuchhaltung.Where(cash => (cash.BuchhaltungsstapelNummer == StapelID));
					}
					else
					{
						GetCash = CashLoaders.Instance().cashWrapperListBuchhaltung.Where(cash => (cash.bezahltAm >= dateMinThisYear && cash.bezahltAm <= dateMaxThisYear || cash.hasPaymentAmountItems) && cash.Mahnstufe==0 && cash.inBuchhaltungUebertragenKasse == false);
					}

					foreach (cashTermineWrapper cashWrapper in GetCash)
					{

						tblCashTermine cash = cashWrapper.Datensatz;
						dtUST.Rows.Clear();

						// Only entries whose document was actually created are considered.
						if (cash.dokErstelltAm != DateTime.MinValue)
						{

							// The entry must be processed or have payment status items, must not
							// be cancelled, must not be a payroll tariff, and must not be
							// transferred to cash yet.
							if (cash.inBuchhaltungUebertragenKasse == false && (cash.isProcessedCashTermine | cash.getPaymentAmountStatusList(cash.paymentAmountStatus).Data.Count > 0) && cash.entwertet == false && !cash.ReferenzTeilnehmerTarif.RefIDToTarif.isPersonalabrechnung)
							{


								CPaymentAmountStatusList holdStatusList = cash.getPaymentAmountStatusList(cash.paymentAmountStatus);

								// Entries with payment status items get one "BA" receipt row each.
								// This path does not add the entry to processedCashKassenbuch.
								if (holdStatusList.Data.Count > 0 && !processedCashKassenbuch.ContainsKey(cash.AutoIDCashTermin))
								{
									string BuchungsbelegkreisForDocument = getBuchungsBelegKreis(cash) + cash.GroupForSummaryInt.ToString();
									string guidOfCourse = string.Empty;
									if (cash.ReferenzTeilnehmerTarif.GuidIDFromCourse != null)
										guidOfCourse = cash.ReferenzTeilnehmerTarif.GuidIDFromCourse.GuidKursID.ToString();
									string kurstext = string.Empty;
									string tarif = string.Empty;
									if (guidOfCourse != null && guidOfCourse.Length > 8)
									{
										tblKursTimelineMainEntry main = dbLookUp.getMaintimelineByGuid(guidOfCourse);
										if (main != null)
										{
											string a1 = getFormatedString(main.Kursnummer, isTarif: true);
											kurstext = a1;


											string a2 = getFormatedString(cash.Besteller.DisplayName, isTarif: false);
											string b3 = "V" + cash.ReferenzTeilnehmerTarif.AutoIDNMTeilnehmerTarife.ToString();
											kurstext = a1 + " " + a2;

										}
									}
									else
									{
										string b1 = getFormatedString(cash.ReferenzTeilnehmerTarif.RefIDToTarif.Description, isTarif: true);
										string b2 = getFormatedString(cash.Besteller.DisplayName, isTarif: false);
										string b3 = "V" + cash.ReferenzTeilnehmerTarif.AutoIDNMTeilnehmerTarife.ToString();
										kurstext = b1 + " " + b3 + " " + b2;
									}

									getDebitorenKonto(cash);
							
									// The debtor check works as in the invoice branch: the abort
									// rule leaves the whole method, otherwise the default account
									// is used.
									if (debKonto == 0&& debLookup==null)
									{
										if (PropertiesClass.RegelFuerFehlendeDebitorenNummer == PropertiesForAbacus.fehlendeDebitorenNummer.AbbruchExport)
										{
											MessageBox.Show(string.Format(TLS_Exportabgebrochen, tarif));
											return;
										}
										debKonto = Convert.ToInt32(PropertiesClass.StandardDebitorenKonto);
									}

									// Cash receipt rows are passed null instead of the VAT table.
									erstelleDatenzeileCashEingang(null, cash, kurstext, datensatzVerarbeitung.normal, "BA", cash.GroupForSummaryInt.ToString(), mitEntwertung);

								}
								else
								{
									// Fully paid entries inside the window with a summary group
									// get a "BA" row and are recorded. Because they are recorded,
									// the credit-note block below skips the same entry, so each
									// entry yields at most one of the two rows.
									if (!processedCashKassenbuch.ContainsKey(cash.AutoIDCashTermin) && cash.GroupForSummaryInt > 0 && cash.bezahltAm <= dateMaxThisYear && cash.bezahltAm >= dateMinThisYear)
									{
										string BuchungsbelegkreisForDocument = getBuchungsBelegKreis(cash) + cash.GroupForSummaryInt.ToString();
										string guidOfCourse = string.Empty;
										if (cash.ReferenzTeilnehmerTarif.GuidIDFromCourse != null)
											guidOfCourse = cash.ReferenzTeilnehmerTarif.GuidIDFromCourse.GuidKursID.ToString();
										string kurstext = string.Empty;
										string tarif = string.Empty;
										if (guidOfCourse != null && guidOfCourse.Length > 8)
										{
											tblKursTimelineMainEntry main = dbLookUp.getMaintimelineByGuid(guidOfCourse);
											if (main != null)
											{
												string a1 = getFormatedString(main.Kursnummer, isTarif: true);
												kurstext = a1;


												string a2 = getFormatedString(cash.Besteller.DisplayName, isTarif: false);
												string b3 = "V" + cash.ReferenzTeilnehmerTarif.AutoIDNMTeilnehmerTarife.ToString();
												kurstext = a1 + " " + a2;
											}
										}
										else
										{
											string b1 = getFormatedString(cash.ReferenzTeilnehmerTarif.RefIDToTarif.Description, isTarif: true);
											string b2 = getFormatedString(cash.Besteller.DisplayName, isTarif: false);
											string b3 = "V" + cash.ReferenzTeilnehmerTarif.AutoIDNMTeilnehmerTarife.ToString();
											kurstext = b1 + " " + b3 + " " + b2;
										}


										string missingDebitorenKontoDebitor = string.Empty;


										if (kurstext == null)
											kurstext = string.Empty;

									
										getDebitorenKonto(cash);

										if (debKonto == 0 && debLookup == null)
										{
											if (PropertiesClass.RegelFuerFehlendeDebitorenNummer == PropertiesForAbacus.fehlendeDebitorenNummer.AbbruchExport)
											{
												MessageBox.Show(string.Format(TLS_Exportabgebrochen, missingDebitorenKontoDebitor));
												return;
											}
											debKonto = Convert.ToInt32(PropertiesClass.StandardDebitorenKonto);
										}

										erstelleDatenzeileCashEingang(null, cash, kurstext, datensatzVerarbeitung.normal, "BA", cash.GroupForSummaryInt.ToString(), mitEntwertung);

										processedCashKassenbuch.Add(cash.AutoIDCashTermin, cash);
									}
									// Paid credit-note groups inside the window get a "BAA" row
									// under their credit-note group number.
									if (!processedCashKassenbuch.ContainsKey(cash.AutoIDCashTermin) && cash.GroupForGutschrift > 0 && cash.bezahltAm <= dateMaxThisYear && cash.bezahltAm >= dateMinThisYear)
									{
										string BuchungsbelegkreisForDocument = getBuchungsBelegKreis(cash) + cash.GroupForGutschrift.ToString();
										string guidOfCourse = string.Empty;
										if (cash.ReferenzTeilnehmerTarif.GuidIDFromCourse != null)
											guidOfCourse = cash.ReferenzTeilnehmerTarif.GuidIDFromCourse.GuidKursID.ToString();
										string kurstext = string.Empty;
										string tarif = string.Empty;



										if (guidOfCourse != null && guidOfCourse.Length > 8)
										{
											tblKursTimelineMainEntry main = dbLookUp.getMaintimelineByGuid(guidOfCourse);
											if (main != null)
											{
												string a1 = getFormatedString(main.Kursnummer, isTarif: true);
												kurstext = a1;


												string a2 = getFormatedString(cash.Besteller.DisplayName, isTarif: false);
												string b3 = "V" + cash.ReferenzTeilnehmerTarif.AutoIDNMTeilnehmerTarife.ToString();
												kurstext = a1 + " " + a2;



											}
										}
										else
										{
											string b1 = getFormatedString(cash.ReferenzTeilnehmerTarif.RefIDToTarif.Description, isTarif: true);
											string b2 = getFormatedString(cash.Besteller.DisplayName, isTarif: false);
											string b3 = "V" + cash.ReferenzTeilnehmerTarif.AutoIDNMTeilnehmerTarife.ToString();
											kurstext = b1 + " " + b3 + " " + b2;
										}


										string missingDebitorenKontoDebitor = string.Empty;


										if (kurstext == null)
											kurstext = string.Empty;

										
										getDebitorenKonto(cash);

										if (debKonto == 0 && debLookup == null)
										{
											if (PropertiesClass.RegelFuerFehlendeDebitorenNummer == PropertiesForAbacus.fehlendeDebitorenNummer.AbbruchExport)
											{
												MessageBox.Show(string.Format(TLS_Exportabgebrochen, missingDebitorenKontoDebitor));
												return;
											}
											debKonto = Convert.ToInt32(PropertiesClass.StandardDebitorenKonto);
										}


										erstelleDatenzeileCashEingang(null, cash, kurstext, datensatzVerarbeitung.normal, "BAA", cash.GroupForGutschrift.ToString(), mitEntwertung);

										processedCashKassenbuch.Add(cash.AutoIDCashTermin, cash);
									}
								}


							}
							// Paid credit notes collect the VAT rows of every selected entry
							// sharing the credit-note group, each entry once.
							if (cash.inBuchhaltungUebertragenKasse == false && cash.isProcessedCashTermine && cash.IsGutschrift && cash.entwertet == false)
							{

								// Unlike the other VAT loops, this one parses the net amount and
								// rate with the current culture and does not replace the comma.
								if (!processedCashKassenbuch.ContainsKey(cash.AutoIDCashTermin) && cash.GroupForGutschrift > 0)
								{
									foreach (cashTermineWrapper casItem   in GetCash)
									{
										tblCashTermine ca = casItem.Datensatz;

										if (ca.GroupForGutschrift == cash.GroupForGutschrift && !processedCashKassenbuch.ContainsKey(ca.AutoIDCashTermin))
										{
											processedCashKassenbuch.Add(ca.AutoIDCashTermin, ca);
											DataTable dtUStTmp = getdtUmsatzsteuerFromString(ca.UmsatzsteuerDetailBetraege);
											foreach (DataRow dr in dtUStTmp.Rows)
											{
												dtUST = addRowdtUmsatzsteuer(dtUST, Convert.ToDecimal(dr["NettoBetrag"].ToString()), Convert.ToDecimal(dr["UST"].ToString()), true);
											}

										}
									}


									// The course number alone, or the tariff description with
									// "Vertrag " and the contract ID, forms the text here without
									// the orderer's name.
									string DocumentID = "Gut-KA" + cash.GroupForGutschrift.ToString();
									string guidOfCourse = string.Empty;
									if (cash.ReferenzTeilnehmerTarif.GuidIDFromCourse != null)
										guidOfCourse = cash.ReferenzTeilnehmerTarif.GuidIDFromCourse.GuidKursID.ToString();
									string kurstext = string.Empty;
									string tarif = string.Empty;

									if (guidOfCourse != null && guidOfCourse.Length > 8)
									{
										tblKursTimelineMainEntry main = dbLookUp.getMaintimelineByGuid(guidOfCourse);
										if (main != null)
										{
											kurstext = main.Kursnummer;

										}

									}
									else
									{
										kurstext = cash.ReferenzTeilnehmerTarif.RefIDToTarif.Description + "Vertrag " + cash.ReferenzTeilnehmerTarif.AutoIDNMTeilnehmerTarife.ToString();
									}

									if (kurstext == null)
										kurstext = string.Empty;

									string missingDebitorenKontoDebitor = string.Empty;

									getDebitorenKonto(cash);

									if (debKonto == 0 && debLookup == null)
									{
										if (PropertiesClass.RegelFuerFehlendeDebitorenNummer == PropertiesForAbacus.fehlendeDebitorenNummer.AbbruchExport)
										{
											MessageBox.Show(string.Format(TLS_Exportabgebrochen, missingDebitorenKontoDebitor));
											return;
										}
										debKonto = Convert.ToInt32(PropertiesClass.StandardDebitorenKonto);
									}

									string TitelZeile = string.Empty;
									string kursMonat = string.Empty;


									// Finds the service period end as the last day of the month in
									// which the course's last timeline entry ends. For example,
									// any end time in month 3 moves to the first day of month 4,
									// and one day back gives the last day of month 3. Without
									// timeline entries the contract's ToDate is used and the
									// result goes to TitelZeile. Any exception leaves both values
									// empty.
									try
									{
										var KursTimelineQuery = new XPQuery<tblKursTimeline>(uOW);
										IQueryable< tblKursTimeline> kursTimeline=   (from c2 in KursTimelineQuery where c2.GuidKursID == cash.ReferenzTeilnehmerTarif.GuidIDFromCourse select c2);
										if (kursTimeline.Count() > 0)
										{

											DateTime datums = Convert.ToDateTime(kursTimeline.Max(x => x.EndTime));

											datums = FirstDateOfTheMonth(datums.AddMonths(1));
											DateTime datumsEnd = datums.AddDays(-1);

											string jahr2 = datumsEnd.Year.ToString().Substring(2, 2);
											kursMonat = add0IfNeeded(datumsEnd.Day.ToString()) + add0IfNeeded(datumsEnd.Month.ToString() + jahr2);

										}
										else
										{
											var tdate = cash.ReferenzTeilnehmerTarif.ToDate;

											tdate = FirstDateOfTheMonth(tdate.AddMonths(1));
											DateTime datumsEnd = tdate.AddDays(-1);

											string jahr2 = datumsEnd.Year.ToString().Substring(2, 2);

											TitelZeile = add0IfNeeded(datumsEnd.Day.ToString()) + add0IfNeeded(datumsEnd.Month.ToString() + jahr2);

										}

									}
									catch
									{

									}


									// The course-based end takes precedence, and the
									// contract-based end is used only when the course-based one is
									// empty.
									string leistungszeitraumBis = string.Empty;
									if (!string.IsNullOrEmpty(kursMonat))
										leistungszeitraumBis = kursMonat;
									else
										leistungszeitraumBis = TitelZeile;



									foreach (DataRow dr in dtUST.Rows)
									{
										int BankKonto = getBankKonto(cash);

										Buchungsstapel b = new Buchungsstapel();

									}

								}

							}


						}
					}
				}
			}

			if (nurKontodaten)
			{
				//Sonderkosten: Mahnungen
				BindingList<Sonderkosten> sonderkostenListe = new BindingList<Sonderkosten>();
				// Dunning fees are read through the default session, not the unit of work above.
				// The query takes processed entries with a dunning level that are not transferred,
				// highest level first, so each group is handled with its highest level.
				XPQuery<tblCashTermine> Query = new XPQuery<tblCashTermine>(XpoDefault.Session);
				IQueryable<tblCashTermine> GetSe = (from c in Query where c.isProcessedCashTermine == true && c.Mahnstufe > 0 && c.inBuchhaltungUebertragen == false orderby c.Mahnstufe descending select c);
				// passedList lets each summary group be handled only once. Entries of a group that
				// has already been handled fall to the else branch and are recorded there.
				List<int> passedList = new List<int>();
				foreach (tblCashTermine cash in GetSe)
				{
					if (!processedSonderkosten.ContainsKey(cash.AutoIDCashTermin) && !passedList.Contains( cash.GroupForSummaryInt))
					{
						passedList.Add(cash.GroupForSummaryInt);
						dtUST.Rows.Clear();

						//Mahnebühren und Rücklastschriften upsumen
						foreach (tblCashTermine ca in GetSe)
						{
							// Fees are summed over the entries of the group at the same dunning
							// level. Each entry is recorded under its own ID, but with the group's
							// first entry as the value.
							if (ca.GroupForSummaryInt == cash.GroupForSummaryInt && ca.Mahnstufe == cash.Mahnstufe && !processedSonderkosten.ContainsKey(ca.AutoIDCashTermin))
							{
								processedSonderkosten.Add(ca.AutoIDCashTermin, cash);

								// Tariffs defined by the course keep their fees in the extra-cost
								// table. Column 0 holds the name and "BruttoKosten" holds the
								// gross text.
								if (ca.ReferenzTeilnehmerTarif.RefIDToTarif.AsDefinedByCourse)
								{

									DataTable dtExtra = ca.getExtraKostenTabelleFromString();
									foreach (DataRow dr in dtExtra.Rows)
									{
										if (dr[0].ToString().Contains("Mahngebühr Mahnstufe"))
										{
											// sonderkostenListe spans every group in this run, so
											// fees with the same name add up. For example, two
											// entries of 5.00 each under the same dunning-fee name
											// give one item of 10.00.
											IEnumerable<Sonderkosten> findSonderkosten = sonderkostenListe.Where(c => c.Sonderkostenname == dr[0].ToString());
											if (findSonderkosten.Count() == 0)
											{
												Sonderkosten sonderkosten = new Sonderkosten();
												sonderkosten.Sonderkostenname = dr[0].ToString();
												sonderkosten.FiBuKonto = Kontenrahmen.KontoMahngebuehren;

												var x = (dr["BruttoKosten"].ToString());
												x = x.Replace(",", ".");
												decimal BruttoKosten = Convert.ToDecimal(x, System.Globalization.CultureInfo.InvariantCulture);
												sonderkosten.Betrag = BruttoKosten;
												// The VAT class is parsed with the current culture,
												// while the amount is parsed with the invariant
												// culture.
												sonderkosten.USTKlasse = Convert.ToDecimal(dr["Umsatzsteuer"].ToString());
												sonderkostenListe.Add(sonderkosten);
											}
											else
											{
												Sonderkosten sonderkostenTemp = findSonderkosten.FirstOrDefault();
												var x = (dr["BruttoKosten"].ToString());
												x = x.Replace(",", ".");
												decimal BruttoKosten = Convert.ToDecimal(x, System.Globalization.CultureInfo.InvariantCulture);
												sonderkostenTemp.Betrag += BruttoKosten;
											}
										}
										if (dr[0].ToString().Contains("Gebühr Rücklastschrift"))
										{
											IEnumerable<Sonderkosten> findSonderkosten = sonderkostenListe.Where(c => c.Sonderkostenname == dr[0].ToString());
											if (findSonderkosten.Count() == 0)
											{
												Sonderkosten sonderkosten = new Sonderkosten();
												sonderkosten.Sonderkostenname = dr[0].ToString();
												sonderkosten.FiBuKonto = Kontenrahmen.KontoRücklastschrift;
												var x = (dr["BruttoKosten"].ToString());
												x = x.Replace(",", ".");
												decimal BruttoKosten = Convert.ToDecimal(x, System.Globalization.CultureInfo.InvariantCulture);
												sonderkosten.Betrag = BruttoKosten;
												sonderkosten.USTKlasse = Convert.ToDecimal(dr["Umsatzsteuer"].ToString());
												sonderkostenListe.Add(sonderkosten);
											}
											else
											{
												Sonderkosten sonderkostenTemp = findSonderkosten.FirstOrDefault();
												var x = (dr["BruttoKosten"].ToString());
												x = x.Replace(",", ".");
												decimal BruttoKosten = Convert.ToDecimal(x, System.Globalization.CultureInfo.InvariantCulture);
												sonderkostenTemp.Betrag += BruttoKosten;
											}
										}
									}
								}
								else
								{
									// Other tariffs take their fees from the price list for each
									// product and match them by the same name fragments.
									AdditionalPricesPerProducts preisDetails = ca.GetAdditionalPricesPerProduct();
									foreach (PreisDetailsOnTarifsAndProducts dr in preisDetails.PricesList)
									{
										if (dr.Description.Contains("Mahngebühr Mahnstufe"))
										{
											IEnumerable<Sonderkosten> findSonderkosten = sonderkostenListe.Where(c => c.Sonderkostenname == dr.Description);
											if (findSonderkosten.Count() == 0)
											{
												Sonderkosten sonderkosten = new Sonderkosten();
												sonderkosten.Sonderkostenname = dr.Description;
												sonderkosten.FiBuKonto = Kontenrahmen.KontoMahngebuehren;
												sonderkosten.Betrag = dr.PreisBrutto;
												sonderkosten.USTKlasse = dr.VAT;
												sonderkostenListe.Add(sonderkosten);
											}
											else
											{
												Sonderkosten sonderkostenTemp = findSonderkosten.FirstOrDefault();
												sonderkostenTemp.Betrag += dr.PreisBrutto;
											}
										}
										if (dr.Description.Contains("Gebühr Rücklastschrift"))
										{
											IEnumerable<Sonderkosten> findSonderkosten = sonderkostenListe.Where(c => c.Sonderkostenname == dr.Description);
											if (findSonderkosten.Count() == 0)
											{
												Sonderkosten sonderkosten = new Sonderkosten();
												sonderkosten.Sonderkostenname = dr.Description;
												sonderkosten.FiBuKonto = Kontenrahmen.KontoRücklastschrift;
												sonderkosten.Betrag = dr.PreisBrutto;
												sonderkosten.USTKlasse = dr.VAT;
												sonderkostenListe.Add(sonderkosten);
											}
											else
											{
												Sonderkosten sonderkostenTemp = findSonderkosten.FirstOrDefault();
												sonderkostenTemp.Betrag += dr.PreisBrutto;
											}
										}
									}
								}
							
							}
						}

						// Builds the group's text and debtor account as in the other branches. The
						// abort rule can still leave the method here, before any marking.
						string DocumentID = "MA" + cash.GroupForSummaryInt.ToString();
						string guidOfCourse = string.Empty;
						if (cash.ReferenzTeilnehmerTarif.GuidIDFromCourse != null)
							guidOfCourse = cash.ReferenzTeilnehmerTarif.GuidIDFromCourse.GuidKursID.ToString();
						string kurstext = string.Empty;
						string tarif = string.Empty;

						if (guidOfCourse != null && guidOfCourse.Length > 8)
						{
							tblKursTimelineMainEntry main = dbLookUp.getMaintimelineByGuid(guidOfCourse);
							if (main != null)
							{
								string a1 = getFormatedString(main.Kursnummer, isTarif: true);
								string a2 = getFormatedString(cash.Besteller.DisplayName, isTarif: false);
								kurstext = a1 + " " + a2;


							}

						}
						else
						{
							string b1 = getFormatedString(cash.ReferenzTeilnehmerTarif.RefIDToTarif.Description, isTarif: true);
							string b2 = getFormatedString(cash.Besteller.DisplayName, isTarif: false);
							string b3 = "V" + cash.ReferenzTeilnehmerTarif.AutoIDNMTeilnehmerTarife.ToString();
							kurstext = b1 + " " + b3 + " " + b2;
						}

						string DebitorenKontoString = string.Empty;
						string missingDebitorenKontoDebitor = string.Empty;
						string DebitorenKontoStringFinal = string.Empty;


						if (!string.IsNullOrEmpty(DebitorenKontoString))
							DebitorenKontoStringFinal = DebitorenKontoString;
						else
							DebitorenKontoStringFinal = missingDebitorenKontoDebitor;

						if (kurstext == null)
							kurstext = string.Empty;


						getDebitorenKonto(cash);

						if (debKonto == 0 && debLookup == null)
						{
							if (PropertiesClass.RegelFuerFehlendeDebitorenNummer == PropertiesForAbacus.fehlendeDebitorenNummer.AbbruchExport)
							{
								MessageBox.Show(string.Format(TLS_Exportabgebrochen, missingDebitorenKontoDebitor));
								return;
							}
							debKonto = Convert.ToInt32(PropertiesClass.StandardDebitorenKonto);
						}

					}
					else
					{
						// Lower-level entries of a group that has already been handled are
						// recorded, so the marking step flags them as well.
						if (!processedSonderkosten.ContainsKey(cash.AutoIDCashTermin))
							processedSonderkosten.Add(cash.AutoIDCashTermin, cash);
					}

				}
			}

			// Marking step: a new unit of work draws the next batch number, and every flagged
			// entry gets the same number and timestamp.
			if (mitEntwertung)
			{
				UnitOfWork wquOW = globaleWerte.Instance().dbConnect.GetNewUnitOfWork();
				int StapelID = Helpers.getBuchhaltungsstapelNummer(wquOW);
				DateTime now = DateTime.Now;

				// Changes are committed after each entry, so a failure part way through leaves the
				// earlier entries committed. A replication entry is written first when replication
				// is enabled.
				foreach (int id in processedCash.Keys)
				{
					tblCashTermine CashTempo = dbLookUp.getCashTerminByID(id.ToString(), wquOW);
					CashTempo.inBuchhaltungUebertragenVerrechnungen = true;
					CashTempo.BuchhaltungsstapelNummer = StapelID;
					CashTempo.BuchhaltungsstapelDatum = now;
					if (globaleWerte.Instance().nutzeReplikation) streamHelper.setReplikationsEintraege(replikationsStatus.propClass.Cashtermin, replikationsStatus.repStatus.update, CashTempo.repGuid, null);
					CashTempo.Save();
					wquOW.CommitChanges();
				}
				// Entries in processedCashKassenbuch, including those recorded in the payment
				// branch, get the Verrechnungen flag.
				foreach (int id in processedCashKassenbuch.Keys)
				{
					tblCashTermine CashTempo = dbLookUp.getCashTerminByID(id.ToString(), wquOW);
					CashTempo.inBuchhaltungUebertragenVerrechnungen = true;
					CashTempo.BuchhaltungsstapelNummer = StapelID;
					CashTempo.BuchhaltungsstapelDatum = now;
					if (globaleWerte.Instance().nutzeReplikation) streamHelper.setReplikationsEintraege(replikationsStatus.propClass.Cashtermin, replikationsStatus.repStatus.update, CashTempo.repGuid, null);
					CashTempo.Save();
					wquOW.CommitChanges();
				}
				// Fee entries get both the general transfer flag and the cash transfer flag, which
				// keeps them out of later fee and payment selections.
				foreach (int id in processedSonderkosten.Keys)
				{
					tblCashTermine CashTempo = dbLookUp.getCashTerminByID(id.ToString(), wquOW);
					CashTempo.inBuchhaltungUebertragen = true;
					CashTempo.inBuchhaltungUebertragenKasse = true;
					CashTempo.BuchhaltungsstapelNummer = StapelID;
					CashTempo.BuchhaltungsstapelDatum = now;
					if (globaleWerte.Instance().nutzeReplikation) streamHelper.setReplikationsEintraege(replikationsStatus.propClass.Cashtermin, replikationsStatus.repStatus.update, CashTempo.repGuid, null);
					CashTempo.Save();
					wquOW.CommitChanges();
				}

			}
		}

	}
}
