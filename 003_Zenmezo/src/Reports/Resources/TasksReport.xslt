<?xml version="1.0" encoding="UTF-8"?>
<!-- TasksReport.xslt: lays out the XML that TasksReport writes as HTML. -->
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
        <table class="tasks">
          <tr><th>Date</th><th>Task</th><xsl:if test="/EsportaLavori/ShowPupilCourse = 'True'"><th>Course</th><th>Pupil</th></xsl:if></tr>
          <xsl:for-each select="/EsportaLavori/LavoriEntries/LavoroEntry">
            <tr>
              <td><xsl:value-of select="DataProgrammazione"/></td>
              <td><xsl:value-of select="NoteLavoro"/></td>
              <xsl:if test="/EsportaLavori/ShowPupilCourse = 'True'">
                <td><xsl:value-of select="Corso"/></td>
                <td><xsl:value-of select="Alunno"/></td>
              </xsl:if>
            </tr>
          </xsl:for-each>
        </table>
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
