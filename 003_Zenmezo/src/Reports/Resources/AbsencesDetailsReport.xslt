<?xml version="1.0" encoding="UTF-8"?>
<!-- AbsencesDetailsReport.xslt: lays out the XML that AbsencesDetailsReport writes as HTML. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" encoding="UTF-8" indent="yes"/>

  <xsl:template match="/">
    <html>
      <head>
        <meta http-equiv="Content-Type" content="text/html; charset=utf-8"/>
        <link rel="stylesheet" type="text/css" href="images/ReportStyle.css"/>
        <title><xsl:value-of select="//Pageheader/Title"/></title>
      </head>
      <body>
        <xsl:apply-templates select="//Pageheader"/>
        <h2><xsl:value-of select="/root/Header"/></h2>
        <table class="absences">
          <tr><th>Date</th><th>Pupil</th><th>Reason</th><th>Duration</th><th>Comment</th></tr>
          <xsl:for-each select="/root/*/Days/Absence">
            <tr>
              <td><xsl:value-of select="CurrentDate"/></td>
              <td><xsl:value-of select="ClassName"/></td>
              <td><xsl:value-of select="Description"/></td>
              <td><xsl:value-of select="SessionType"/></td>
              <td><xsl:value-of select="Comment"/></td>
            </tr>
          </xsl:for-each>
        </table>
        <xsl:if test="/root/Stats">
          <table class="stats">
            <tr><th></th><th>Days</th><th>Sessions</th><th>Time</th></tr>
            <tr><th>Excused</th><td><xsl:value-of select="/root/Stats/DayExcused"/></td><td><xsl:value-of select="/root/Stats/SessionExcused"/></td><td><xsl:value-of select="/root/Stats/TimeExcused"/></td></tr>
            <tr><th>Not excused</th><td><xsl:value-of select="/root/Stats/DayNotExcused"/></td><td><xsl:value-of select="/root/Stats/SessionNotExcused"/></td><td><xsl:value-of select="/root/Stats/TimeNotExcused"/></td></tr>
            <tr><th>Total</th><td><xsl:value-of select="/root/Stats/TotalDay"/></td><td><xsl:value-of select="/root/Stats/TotalSession"/></td><td><xsl:value-of select="/root/Stats/TotalTime"/></td></tr>
          </table>
        </xsl:if>
      </body>
    </html>
  </xsl:template>

  <xsl:template match="Pageheader" priority="2">
    <div class="header">
      <h1><xsl:value-of select="Title"/></h1>
      <xsl:if test="SubTitle"><h2><xsl:value-of select="SubTitle"/></h2></xsl:if>
      <xsl:if test="Course"><span class="course"><xsl:value-of select="Course"/></span></xsl:if>
      <xsl:if test="Teacher"><span class="teacher"><xsl:value-of select="Teacher"/></span></xsl:if>
      <xsl:if test="Pupil"><span class="pupil"><xsl:value-of select="Pupil/Name"/>, <xsl:value-of select="Pupil/FirstName"/></span></xsl:if>
      <xsl:if test="DateRange"><span class="daterange"><xsl:value-of select="DateRange/DateFrom"/> - <xsl:value-of select="DateRange/DateTo"/></span></xsl:if>
    </div>
  </xsl:template>

</xsl:stylesheet>
