/*
 * Turns a week scheduler view model into an XML report document and saves it to the report's input
 * file. The constructors capture the filter, the view model and options for hour range, colouring
 * and time headers. CreateXml then writes a page header and variables, slot and day counts,
 * optional per-slot time headers, and one "dia" element per day header. When the filter's ToDate
 * is set, each day gets one "item" per hour in the range. An item either carries the schedule
 * entry that starts in that slot or marks an empty cell, flagging cells that an earlier entry
 * still covers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Windows;
using System.Windows.Controls;
using System.Printing;
using Zenmezo.DataAccess;
using Zenmezo.ViewModels.WeekScheduler;

namespace Zenmezo.Reports
{
    /// <summary>
    /// Supplies its XML through CreateXml and a landscape default orientation; MainDocument,
    /// InputXmlFilePath and the header helpers come from ReportBase.
    /// </summary>
    public sealed class WeekScheduleReport : ReportBase
    {
        private readonly ViewModels.FilterCriteriaBase filterCriteria;
        private readonly ViewModels.WeekScheduler.WeekSchedulerViewModel weekSchedulerViewModel;
        /// <summary>
        /// _hoursFrom and _hoursTo bound the inclusive hour loop in CreateXml and are written out
        /// as CabeceraHoraInicial and CabeceraHoraFinal.
        /// </summary>
        private readonly int _hoursFrom;
        private readonly int _hoursTo;
        /// <summary>
        /// When true, each filled item gets a "recursoId" attribute derived from its background.
        /// </summary>
        private readonly bool _colored;
        /// <summary>
        /// When true, the root gets "muestraHoras" and a CabeceraHoras block with one Hora element
        /// per time slot.
        /// </summary>
        private readonly bool _showTimes;

        public WeekScheduleReport(ViewModels.FilterCriteriaBase filterCriteria, ViewModels.WeekScheduler.WeekSchedulerViewModel weekSchedulerViewModel, bool colored = false, bool showTimes = false)
        {
            this.filterCriteria = filterCriteria;
            this.weekSchedulerViewModel = weekSchedulerViewModel;
            this._hoursFrom = 0;
            // The default range runs from 0 to the slot count, and CreateXml treats both ends as
            // inclusive.
            this._hoursTo = weekSchedulerViewModel.ScheduleTimeItemViewModels.Count;
            this._colored = colored;
            this._showTimes = showTimes;

            // The scratch files are named here; LoadData writes the XML from the fields above.
            this.SetFilePaths(string.Concat("Informe", this.GetType().Name, ".xml"));
        }

        /// <summary>
        /// Runs the shorter constructor first, which names the files with the full hour range; the
        /// fields are then reassigned, so LoadData writes the XML with the given range.
        /// </summary>
        public WeekScheduleReport(ViewModels.FilterCriteriaBase filterCriteria, ViewModels.WeekScheduler.WeekSchedulerViewModel weekSchedulerViewModel, int hoursFrom, int hoursTo, bool colored = false, bool showTimes = false)
            : this(filterCriteria, weekSchedulerViewModel, colored, showTimes)
        {
            // Readonly fields may be assigned again in a constructor body; colored and showTimes
            // already hold these same values from the chained constructor.
            this._hoursFrom = hoursFrom;
            this._hoursTo = hoursTo;
            this._colored = colored;
            this._showTimes = showTimes;
        }

        /// <summary>
        /// Landscape unless a caller sets another orientation through the override below.
        /// </summary>
        private PageOrientation defaultPageOrientation = PageOrientation.Landscape;
        public override PageOrientation DefaultPageOrientation
        {
            get
            {
                return this.defaultPageOrientation;
            }
            set
            {
                this.defaultPageOrientation = value;
            }
        }

        /// <summary>
        /// Builds every element on MainDocument and appends the single root at the end, so the
        /// root's child order is the order of the AppendChild calls below.
        /// </summary>
        public override void CreateXml()
        {
            XmlElement root = this.MainDocument.CreateElement("informe");
            root.SetAttribute("origenDatos", this.GetType().ToString());
            root.AppendChild(this.CreatePageheaderNode(this.filterCriteria, Properties.Resources.NavBarItem_WeekScheduler));

            root.AppendChild(this.CreateVariablesNode(new Dictionary<string, string>()
            {
                {"viewModel", this.filterCriteria.GetType().ToString()}
            }));

            XmlElement hoursElementPadre = this.MainDocument.CreateElement("CantidadHorasPadre");
            // Always the full slot count, whatever hour range was chosen.
            hoursElementPadre.InnerText = this.weekSchedulerViewModel.ScheduleTimeItemViewModels.Count.ToString(System.Globalization.CultureInfo.InvariantCulture);
            root.AppendChild(hoursElementPadre);

            if (this._showTimes)
            {
                // The attribute is written only when showing times, so it is either "True" or
                // absent.
                root.SetAttribute("muestraHoras", this._showTimes.ToString());
                XmlElement hoursRowHeaderElement = this.MainDocument.CreateElement("CabeceraHoras");
                for (int i = 0; i < this.weekSchedulerViewModel.ScheduleTimeItemViewModels.Count; i++)
                {
                    ScheduleTimeItemViewModel hour = this.weekSchedulerViewModel.ScheduleTimeItemViewModels[i];
                    XmlElement hourElement = this.MainDocument.CreateElement("Hora");
                    hourElement.SetAttribute("hora", hour.Hour.ToString());
                    // Start and end times are converted to local time before FormatTime renders
                    // them.
                    hourElement.SetAttribute("HoraDesde", this.FormatTime(hour.StartTime.ToLocalTime()));
                    hourElement.SetAttribute("HoraHasta", this.FormatTime(hour.EndTime.ToLocalTime()));
                    hoursRowHeaderElement.AppendChild(hourElement);
                }

                root.AppendChild(hoursRowHeaderElement);
            }

            XmlElement daysElement = this.MainDocument.CreateElement("CantidadDias");
            daysElement.InnerText = this.weekSchedulerViewModel.DayHeaders.Count.ToString(System.Globalization.CultureInfo.InvariantCulture);
            root.AppendChild(daysElement);

            // "dias" is created here but appended only after the day loop, so it follows
            // CabeceraHoraInicial and CabeceraHoraFinal in the root.
            XmlElement dias = this.MainDocument.CreateElement("dias");
            XmlElement cabeceraHoraInicial = this.MainDocument.CreateElement("CabeceraHoraInicial");
            cabeceraHoraInicial.InnerText = this._hoursFrom.ToString();
            root.AppendChild(cabeceraHoraInicial);
            XmlElement cabeceraHoraFinal = this.MainDocument.CreateElement("CabeceraHoraFinal");
            cabeceraHoraFinal.InnerText = this._hoursTo.ToString();
            root.AppendChild(cabeceraHoraFinal);

            for (int i = 0; i < this.weekSchedulerViewModel.DayHeaders.Count; i++)
            {
                DayHeader day = this.weekSchedulerViewModel.DayHeaders[i];
                XmlElement diaElement = this.MainDocument.CreateElement("dia");

                XmlElement diaHeaderElement = this.MainDocument.CreateElement("diaHeader");
                // Captions go into CDATA, so their text is written without entity escaping.
                XmlCDataSection diaHeaderElementCData = this.MainDocument.CreateCDataSection(day.Caption);
                diaElement.AppendChild(diaHeaderElement).AppendChild(diaHeaderElementCData);

                XmlElement diaDescripcionElement = this.MainDocument.CreateElement("descripcionDia");
                XmlCDataSection diaDescripcionElementCData = this.MainDocument.CreateCDataSection(day.SubCaption);
                diaElement.AppendChild(diaDescripcionElement).AppendChild(diaDescripcionElementCData);

                XmlElement diaFechaCompletaElement = this.MainDocument.CreateElement("fechaCompletaDia");
                if (this.filterCriteria.ToDate != null)
                {
                    // Day i is taken as the first day of the week plus i, so this relies on
                    // DayHeaders being in calendar order with no gaps; when no first day is set,
                    // fechaCompletaDia is written with no items.
                    DateTime currentDay = (DateTime)this.filterCriteria.ToDate;
                    currentDay = currentDay.AddDays(i);

                    // Tracks the last entry found for this day so later empty slots can tell
                    // whether it still covers them; it starts over for each day.
                    ScheduleItemViewModel itemInicial = null;
                    // Loop bound is inclusive and each slot matches TimeItemId == hour - 1, so
                    // with the default range 0..ScheduleTimeItemViewModels.Count the first pass (hour 0) looks for id
                    // -1 and the last covers id Count - 1, giving Count + 1 items per
                    // day.
                    for (int hour = this._hoursFrom; hour <= this._hoursTo; hour++)
                    {
                        // Dates are compared without their time parts, and deleted entries are
                        // skipped. If several entries match the same day and slot, only the first
                        // in the list is used.
                        ScheduleItemViewModel hourItem = this.weekSchedulerViewModel.ScheduleItemViewModels.FirstOrDefault(scheduleItem => scheduleItem.Day.Date == currentDay.Date && scheduleItem.Hour == (hour - 1) && scheduleItem.IsDeleted == false);
                        if (hourItem != null)
                        {
                            itemInicial = hourItem;
                        }

                        XmlElement item = this.MainDocument.CreateElement("item");

                        if (hourItem != null)
                        {
                            // Inside an item, the element named "diaHeader" holds the entry's
                            // DisplayDuration.
                            XmlElement itemHorasElement = this.MainDocument.CreateElement("diaHeader");
                            XmlCDataSection itemHorasElementCData = this.MainDocument.CreateCDataSection(hourItem.DisplayDuration);
                            item.AppendChild(itemHorasElement).AppendChild(itemHorasElementCData);

                            XmlElement itemTextoElement = this.MainDocument.CreateElement("texto");
                            XmlCDataSection itemTextoElementCData = this.MainDocument.CreateCDataSection(hourItem.DisplayText);
                            item.AppendChild(itemTextoElement).AppendChild(itemTextoElementCData);

                            XmlElement itemFechaElement = this.MainDocument.CreateElement("dia");
                            itemFechaElement.InnerText = hourItem.Day.ToString("yyyyMMdd");
                            item.AppendChild(itemFechaElement);
                            // The "Id" element carries the entry's Duration.
                            XmlElement itemIdElement = this.MainDocument.CreateElement("Id");
                            itemIdElement.InnerText = hourItem.Duration.ToString(System.Globalization.CultureInfo.InvariantCulture);
                            item.AppendChild(itemIdElement);

                            XmlElement itemHoraElement = this.MainDocument.CreateElement("hora");
                            // "hora" holds the loop value, which is one more than the entry's
                            // Hour.
                            itemHoraElement.InnerText = hour.ToString(System.Globalization.CultureInfo.InvariantCulture);
                            item.AppendChild(itemHoraElement);

                            if (this._colored)
                            {
                                // Drops the first character of the background's invariant string
                                // and prefixes "cell_" to form the resource id.
                                string ResourceId = string.Format("cell_{0}", hourItem.Background.ToString(System.Globalization.CultureInfo.InvariantCulture).Substring(1));

                                item.SetAttribute("recursoId", ResourceId);
                            }
                        }
                        else
                        {
                            XmlElement itemHoraElement = this.MainDocument.CreateElement("hora");
                            itemHoraElement.InnerText = hour.ToString(System.Globalization.CultureInfo.InvariantCulture);
                            if (itemInicial != null)
                            {
                                // Checks whether the tracked entry still spans this slot. For an
                                // entry with Hour 2 and Duration 2, at hour 4 the test is 4 > 3,
                                // so "saltoFila" is False. At hour 5 it is 4 > 4, so tracking
                                // stops.
                                if (itemInicial.Hour + itemInicial.Duration > hour - 1)
                                {
                                    item.SetAttribute("saltoFila", false.ToString(System.Globalization.CultureInfo.InvariantCulture));
                                }
                                else
                                {
                                    itemInicial = null;
                                }
                            }

                            // Every empty slot gets "muestraCelda", including slots still covered
                            // by an earlier entry.
                            item.SetAttribute("muestraCelda", true.ToString(System.Globalization.CultureInfo.InvariantCulture));
                            item.AppendChild(itemHoraElement);
                        }

                        // Items are appended in hour order, so their position within
                        // fechaCompletaDia matches the hour sequence.
                        diaFechaCompletaElement.AppendChild(item);
                    }
                }

                diaElement.AppendChild(diaFechaCompletaElement);
                dias.AppendChild(diaElement);
            }

            root.AppendChild(dias);
            this.MainDocument.AppendChild(root);
            // Saved to InputXmlFilePath, replacing the file written by any earlier call.
            this.MainDocument.Save(this.InputXmlFilePath);
        }
    }
}
