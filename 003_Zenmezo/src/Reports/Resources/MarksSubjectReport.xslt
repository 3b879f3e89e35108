<?xml version="1.0" encoding="UTF-8"?>
<!-- MarksSubjectReport.xslt: lays out the XML that MarksSubjectReport writes (subject overview and
     subject certificate) as one table: a row per pupil, a column per test, the subject-area and
     area-group averages, the subject average and, for the overview, the half-year and certificate
     marks; the last row holds the class averages. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" encoding="UTF-8" indent="yes"/>

  <xsl:variable name="groups" select="/Report/*[self::pupilsgroups or self::mainpupilsgroups]"/>
  <xsl:variable name="columns" select="$groups/mainsubjectareapupilgroup/pupilmark/testitem"/>
  <xsl:variable name="groupColumns" select="$groups/mainsubjectareapupilgroup/markgroup"/>
  <xsl:variable name="overview" select="/Report/@ReportType = 'MarksSubjectReport'"/>

  <xsl:template match="/">
    <html>
      <head>
        <meta http-equiv="Content-Type" content="text/html; charset=utf-8"/>
        <link rel="stylesheet" type="text/css" href="images/ReportStyle.css"/>
        <title><xsl:value-of select="//Pageheader/Title"/></title>
      </head>
      <body>
        <xsl:apply-templates select="//Pageheader"/>
        <table class="marks">
          <tr>
            <th></th>
            <xsl:for-each select="$columns"><th><xsl:value-of select="."/></th></xsl:for-each>
            <xsl:for-each select="$groupColumns"><th><xsl:value-of select="avgtestresult"/></th></xsl:for-each>
            <th>&#216;</th>
            <xsl:if test="$overview">
              <th>&#216; 1</th><th>&#216; 2</th><th>&#216;</th><th>1</th><th>2</th>
            </xsl:if>
          </tr>
          <xsl:for-each select="$groups/testitems/mainpupilmark">
            <xsl:variable name="pupil" select="."/>
            <tr>
              <td><xsl:value-of select="pupilDisplayName"/></td>
              <xsl:for-each select="$columns">
                <td>
                  <xsl:choose>
                    <xsl:when test="@outPutType = 'header_item'">
                      <xsl:value-of select="$pupil/subjectareapupilmark/pupilmark[@SubjectArea = current()/../@SubjectArea]/markSubjectarea"/>
                    </xsl:when>
                    <xsl:otherwise>
                      <xsl:value-of select="$pupil/subjectareapupilmark/pupilmark/tests/testitem[@SubjectArea = current()/@SubjectArea]/mark"/>
                    </xsl:otherwise>
                  </xsl:choose>
                </td>
              </xsl:for-each>
              <xsl:for-each select="$groupColumns">
                <td><xsl:value-of select="$pupil/subjectarea/markgroup[@SubjectArea = current()/@SubjectArea]/avgMarkSubjectarea"/></td>
              </xsl:for-each>
              <td><xsl:value-of select="markgeneralresult"/></td>
              <xsl:if test="$overview">
                <td><xsl:value-of select="markaveragesfirsthalfyear"/></td>
                <td><xsl:value-of select="markaveragessecondhalfyear"/></td>
                <td><xsl:value-of select="marktotalcert"/></td>
                <td><xsl:value-of select="markcertfirsthalf"/></td>
                <td><xsl:value-of select="marksecondcerticificationhalf"/></td>
              </xsl:if>
            </tr>
          </xsl:for-each>
          <tr class="average">
            <td>&#216;</td>
            <xsl:for-each select="$columns"><td><xsl:value-of select="@average"/></td></xsl:for-each>
            <xsl:for-each select="$groupColumns"><td><xsl:value-of select="avgtestresult/@groupAverage"/></td></xsl:for-each>
            <td><xsl:value-of select="$groups/markgeneral"/></td>
            <xsl:if test="$overview">
              <td><xsl:value-of select="$groups/averageaveragesfirsthalfyear"/></td>
              <td><xsl:value-of select="$groups/averageaveragessecondhalfyear"/></td>
              <td><xsl:value-of select="$groups/averagetotalcert"/></td>
              <td><xsl:value-of select="$groups/averagecertfirsthalfyear"/></td>
              <td><xsl:value-of select="$groups/averagecertsecondhalfyear"/></td>
            </xsl:if>
          </tr>
        </table>
      </body>
    </html>
  </xsl:template>

  <xsl:template match="Pageheader">
    <div class="header">
      <h1><xsl:value-of select="Title"/></h1>
      <xsl:if test="SubTitle"><h2><xsl:value-of select="SubTitle"/></h2></xsl:if>
      <xsl:if test="Course"><span class="course"><xsl:value-of select="Course"/></span></xsl:if>
      <xsl:if test="Teacher"><span class="teacher"><xsl:value-of select="Teacher"/></span></xsl:if>
    </div>
  </xsl:template>

</xsl:stylesheet>
