<?xml version="1.0" encoding="UTF-8"?>
<!-- MarksGeneralReport.xslt: lays out the XML that MarksGeneralReport writes as HTML. -->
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
        <xsl:apply-templates select="/*/*[not(self::Pageheader or self::Pagefooter or self::Variables)]"/>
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

  <!-- An element holding only values is one table of name/value rows; any other element is a
       section with its name as heading. -->
  <xsl:template match="*[*]">
    <xsl:choose>
      <xsl:when test="not(*/*)">
        <table class="{local-name()}">
          <xsl:for-each select="*">
            <tr><th><xsl:value-of select="local-name()"/></th><td><xsl:value-of select="."/></td></tr>
          </xsl:for-each>
        </table>
      </xsl:when>
      <xsl:otherwise>
        <div class="{local-name()}">
          <h3><xsl:value-of select="local-name()"/></h3>
          <xsl:apply-templates select="*"/>
        </div>
      </xsl:otherwise>
    </xsl:choose>
  </xsl:template>

  <xsl:template match="*[not(*)]">
    <xsl:if test="normalize-space(.) != ''">
      <p class="{local-name()}"><xsl:value-of select="local-name()"/>: <xsl:value-of select="."/></p>
    </xsl:if>
  </xsl:template>

  <xsl:template match="Pageheader|Pagefooter|Variables" priority="1"/>

</xsl:stylesheet>
