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
    public sealed class WeekScheduleReport : ReportBase
    {
        private readonly ViewModels.FilterCriteriaBase filterCriteria;
        private readonly ViewModels.WeekScheduler.WeekSchedulerViewModel weekSchedulerViewModel;
        private readonly int _hoursFrom;
        private readonly int _hoursTo;
        private readonly bool _colored;
        private readonly bool _showTimes;

        public WeekScheduleReport(ViewModels.FilterCriteriaBase filterCriteria, ViewModels.WeekScheduler.WeekSchedulerViewModel weekSchedulerViewModel, bool colored = false, bool showTimes = false)
        {
            this.filterCriteria = filterCriteria;
            this.weekSchedulerViewModel = weekSchedulerViewModel;
            this._hoursFrom = 0;
            // Default range spans every hour slot; the item loop treats this upper bound as
            // inclusive.
            this._hoursTo = weekSchedulerViewModel.Hours.Count;
            this._colored = colored;
            this._showTimes = showTimes;

            // The XML is built and saved from the constructor, so all fields it reads must be
            // assigned above this call.
            this.CreateXml(string.Concat("Informe", this.GetType().Name, ".xml"));
        }

        /// <summary>
        /// Runs the shorter constructor first, which already writes and saves the file with the
        /// full hour range; the fields are then reassigned and CreateXml runs a second time with
        /// the given range.
        /// </summary>
        public WeekScheduleReport(ViewModels.FilterCriteriaBase filterCriteria, ViewModels.WeekScheduler.WeekSchedulerViewModel weekSchedulerViewModel, int hoursFrom, int hoursTo, bool colored = false, bool showTimes = false)
            : this(filterCriteria, weekSchedulerViewModel, colored, showTimes)
        {
            this._hoursFrom = hoursFrom;
            this._hoursTo = hoursTo;
            this._colored = colored;
            this._showTimes = showTimes;

            this.CreateXml(string.Concat("Informe", this.GetType().Name, ".xml"));
        }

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

        public override void CreateXml()
        {
            XmlElement root = this.xml.CreateElement("informe");
            root.SetAttribute("origenDatos", this.GetType().ToString());
            root.AppendChild(this.GetCabecera());

            root.AppendChild(this.CrearElemento(new Dictionary<string, string>()
            {
                {"viewModel", this.filterCriteria.GetType().ToString()}
            }));

            XmlElement hoursElementPadre = this.xml.CreateElement("CantidadHorasPadre");
            // Invariant culture keeps the count free of locale digit formatting for the renderer.
            hoursElementPadre.InnerText = this.weekSchedulerViewModel.Hours.Count.ToString(System.Globalization.CultureInfo.InvariantCulture);
            root.AppendChild(hoursElementPadre);

            if (this._showTimes)
            {
                // The attribute is only written when times are shown, so its absence means false.
                root.SetAttribute("muestraHoras", this._showTimes.ToString());
                XmlElement hoursRowHeaderElement = this.xml.CreateElement("CabeceraHoras");
                for (int i = 0; i < this.weekSchedulerViewModel.Hours.Count; i++)
                {
                    ScheduleTimeItemViewModel hour = this.weekSchedulerViewModel.Hours[i];
                    XmlElement hourElement = this.xml.CreateElement("Hora");
                    hourElement.SetAttribute("hora", hour.TimeItemId.ToString());
                    // Slot times are converted to local time before formatting for the header.
                    hourElement.SetAttribute("HoraDesde", this.CdataLocalizeDate(hour.DateFrom.ToLocalTime()));
                    hourElement.SetAttribute("HoraHasta", this.CdataLocalizeDate(hour.DateTo.ToLocalTime()));
                    hoursRowHeaderElement.AppendChild(hourElement);
                }

                root.AppendChild(hoursRowHeaderElement);
            }

            XmlElement daysElement = this.xml.CreateElement("CantidadDias");
            daysElement.InnerText = this.weekSchedulerViewModel.ActiveDays.Count.ToString(System.Globalization.CultureInfo.InvariantCulture);
            root.AppendChild(daysElement);

            XmlElement dias = this.xml.CreateElement("dias");
            XmlElement cabeceraHoraInicial = this.xml.CreateElement("CabeceraHoraInicial");
            cabeceraHoraInicial.InnerText = this._hoursFrom.ToString();
            root.AppendChild(cabeceraHoraInicial);
            XmlElement cabeceraHoraFinal = this.xml.CreateElement("CabeceraHoraFinal");
            cabeceraHoraFinal.InnerText = this._hoursTo.ToString();
            root.AppendChild(cabeceraHoraFinal);

            for (int i = 0; i < this.weekSchedulerViewModel.ActiveDays.Count; i++)
            {
                DayHeader day = this.weekSchedulerViewModel.ActiveDays[i];
                XmlElement diaElement = this.xml.CreateElement("dia");

                XmlElement diaHeaderElement = this.xml.CreateElement("diaHeader");
                XmlCDataSection diaHeaderElementCData = this.xml.CreateCDataSection(day.DisplayHeader);
                diaElement.AppendChild(diaHeaderElement).AppendChild(diaHeaderElementCData);

                XmlElement diaDescripcionElement = this.xml.CreateElement("descripcionDia");
                XmlCDataSection diaDescripcionElementCData = this.xml.CreateCDataSection(day.Description);
                diaElement.AppendChild(diaDescripcionElement).AppendChild(diaDescripcionElementCData);

                XmlElement diaFechaCompletaElement = this.xml.CreateElement("fechaCompletaDia");
                if (this.filterCriteria.WeekScheduleFirstDayOfWeek != null)
                {
                    // Day i is taken as the first day of the week plus i, so this relies on
                    // ActiveDays being in calendar order with no gaps; when no first day is set,
                    // fechaCompletaDia is written with no items.
                    DateTime currentDay = (DateTime)this.filterCriteria.WeekScheduleFirstDayOfWeek;
                    currentDay = currentDay.AddDays(i);

                    ScheduleItemViewModel itemInicial = null;
                    // Loop bound is inclusive and each slot matches TimeItemId == hour - 1, so
                    // with the default range 0..Hours.Count the first pass (hour 0) looks for id
                    // -1 and the last covers id Hours.Count - 1, giving Hours.Count + 1 items per
                    // day.
                    for (int hour = this._hoursFrom; hour <= this._hoursTo; hour++)
                    {
                        // Only the first item on this date and slot that is not marked
                        // SkipRendering is taken; any further matches in the same slot are left
                        // out of the file.
                        ScheduleItemViewModel hourItem = this.weekSchedulerViewModel.Items.FirstOrDefault(scheduleItem => scheduleItem.DateFrom.Date == currentDay.Date && scheduleItem.TimeItemId == (hour - 1) && scheduleItem.SkipRendering == false);
                        if (hourItem != null)
                        {
                            itemInicial = hourItem;
                        }

                        XmlElement item = this.xml.CreateElement("item");

                        if (hourItem != null)
                        {
                            // The item's time range reuses the element name diaHeader, and its
                            // date reuses dia; the renderer reads them within item, not at day
                            // level.
                            XmlElement itemHorasElement = this.xml.CreateElement("diaHeader");
                            XmlCDataSection itemHorasElementCData = this.xml.CreateCDataSection(hourItem.DisplayFromTo);
                            item.AppendChild(itemHorasElement).AppendChild(itemHorasElementCData);

                            XmlElement itemTextoElement = this.xml.CreateElement("texto");
                            XmlCDataSection itemTextoElementCData = this.xml.CreateCDataSection(hourItem.DisplayText);
                            item.AppendChild(itemTextoElement).AppendChild(itemTextoElementCData);

                            XmlElement itemFechaElement = this.xml.CreateElement("dia");
                            // Fixed yyyyMMdd pattern gives e.g. 20240105 for 5 January 2024.
                            itemFechaElement.InnerText = hourItem.DateFrom.ToString("yyyyMMdd");
                            item.AppendChild(itemFechaElement);
                            XmlElement itemIdElement = this.xml.CreateElement("Id");
                            // The element named Id carries the row span, not an identifier.
                            itemIdElement.InnerText = hourItem.RowSpan.ToString(System.Globalization.CultureInfo.InvariantCulture);
                            item.AppendChild(itemIdElement);

                            XmlElement itemHoraElement = this.xml.CreateElement("hora");
                            // Holds the loop counter, which is one more than the slot's
                            // TimeItemId.
                            itemHoraElement.InnerText = hour.ToString(System.Globalization.CultureInfo.InvariantCulture);
                            item.AppendChild(itemHoraElement);

                            if (this._colored)
                            {
                                // Substring(1) drops the first character of the invariant-culture
                                // ResourceId text, so a single-character id gives "cell_" and an
                                // empty string throws.
                                string ResourceId = string.Format("cell_{0}", hourItem.ResourceId.ToString(System.Globalization.CultureInfo.InvariantCulture).Substring(1));

                                item.SetAttribute("recursoId", ResourceId);
                            }
                        }
                        else
                        {
                            XmlElement itemHoraElement = this.xml.CreateElement("hora");
                            itemHoraElement.InnerText = hour.ToString(System.Globalization.CultureInfo.InvariantCulture);
                            if (itemInicial != null)
                            {
                                // A slot with no item of its own is still inside the last found
                                // item while TimeItemId + RowSpan > hour - 1; e.g. an item at id 2
                                // with RowSpan 3 covers passes for ids 3 and 4, which get
                                // saltoFila=False, and the first slot past it clears itemInicial.
                                if (itemInicial.TimeItemId + itemInicial.RowSpan > hour - 1)
                                {
                                    item.SetAttribute("saltoFila", false.ToString(System.Globalization.CultureInfo.InvariantCulture));
                                }
                                else
                                {
                                    itemInicial = null;
                                }
                            }

                            // Every slot without its own item is written with muestraCelda=True,
                            // including slots covered by an earlier span.
                            item.SetAttribute("muestraCelda", true.ToString(System.Globalization.CultureInfo.InvariantCulture));
                            item.AppendChild(itemHoraElement);
                        }

                        diaFechaCompletaElement.AppendChild(item);
                    }
                }

                diaElement.AppendChild(diaFechaCompletaElement);
                dias.AppendChild(diaElement);
            }

            root.AppendChild(dias);
            this.xml.AppendChild(root);
            // Saved to XmlFilePath, replacing the file written by any earlier call.
            this.xml.Save(this.XmlFilePath);
        }
    }
}
