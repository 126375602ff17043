/*
 * Switches the chart library's shared user-interface strings to Catalan by assigning new values to
 * static text members inherited from Texts. The one method first runs the English setup and then
 * overwrites most members with Catalan wording, so anything not reassigned here keeps whatever
 * value the English pass gave it. The members are static, so the values written here are seen by
 * every reader of Texts until another language's setup runs. Placeholders, line breaks,
 * file-dialog patterns and font names are carried into the Catalan text in the same form they take
 * in value strings elsewhere.
 */
namespace Steema.TeeChart.Languages
{
  /// <summary>
  /// Deriving from Texts lets the method below assign the inherited static members by their bare
  /// names; because those members belong to Texts, each assignment changes the shared value rather
  /// than a copy held by this class. The class has no instance state and is sealed and internal, so
  /// it is reached only by calling its static method.
  /// </summary>
  internal sealed class CatalanConst:Texts
  {
    /// <summary>
    /// The new modifier hides the static SetTexts of Texts instead of overriding it, since static
    /// methods are not virtual; a call written as Texts.SetTexts therefore never reaches this
    /// version, and the Catalan strings are applied only when CatalanConst.SetTexts is named
    /// directly.
    /// </summary>
    public new static void SetTexts()
    {
      // The English pass must come first: any member it sets that is not reassigned below keeps
      // its English value, so a partial translation still leaves no member unset by either pass.
      // Moving this call to the end would overwrite the Catalan strings assigned here.
      English.SetTexts();

      // From here on each statement replaces one member's value; the order matters only where a
      // member is assigned twice, because the later assignment is the one that remains.
      LegendFirstValue = "El valor de la primera llegenda ha de ser > 0";
      LegendColorWidth = "L'ample del color de la llegenda ha de ser > 0%";
      SeriesSetDataSource = "No hi ha cap ParentChart per a validar la DataSource";
      // Markers such as {0} and {1} are .NET composite-format slots and are kept in the Catalan
      // text so the same arguments fill them; the translated sentence may place them wherever the
      // grammar needs.
      SeriesInvDataSource = "La DataSource no és vàlida: {0}";
      FillSample = "FillSampleValues NumValues ha de ser > 0";
      AxisLogDateTime = "L'eix de data/hora no pot ser logarítmic";
      AxisLogNotPositive = "Els valors min. i màx. de l'eix logarítmic han de ser >= 0";
      AxisLabelSep = "El % de separació de les etiquetes ha de ser > 0";
      AxisIncrementNeg = "L'increment de l'eix ha de ser >= 0";
      AxisMinMax = "El valor mínim d'eix ha de ser <= Mínim";
      AxisMaxMin = "El valor màxim d'eix ha de ser >= Mínim";
      AxisLogBase = "La base de l'eix logarítmic ha de ser >= 2";
      MaxPointsPerPage = "El nombre de punts per pàgina ha de ser >= 0";
      // Two slots here, the lower and upper bound of the allowed range; for example arguments 0
      // and 100 yield "El % d'efecte 3D ha d'estar entre 0 i 100".
      Percent3D = "El % d'efecte 3D ha d'estar entre {0} i {1}";
      CircularSeries = "No es permeten referències circulars de sèries";
      WarningHIColor = "Per a una millor visualització es requereix una paleta de colors de 16k";
      // Formatting with "3" and "10" gives "3 de 10"; the variant on the next line puts a line
      // feed, character code 10, before "de", so the same arguments render on two lines as "3" and
      // "de 10".
      DefaultPercentOf = "{0} de {1}";
      DefaultPercentOf2 = "{0}" + ((char)10) + "de {1}";
      AxisTitle = "Títol eix";
      AxisLabels = "Etiquetes eix";
      RefreshInterval = "L'interval de refresc ha d'estar entre 0 i 60";
      SeriesParentNoSelf = "Sèries. ParentChart no sóc jo!";
      GalleryLine = "Línia";
      GalleryPoint = "Punt";
      GalleryArea = "Àrea";
      GalleryBar = "Barra";
      GalleryHorizBar = "Barra horit.";
      Stack = "Apilat";
      GalleryPie = "Pastís";
      GalleryCircled = "Circular";
      GalleryFastLine = "Línia ràpida";
      GalleryHorizLine = "Línia horit.";
      PieSample1 = "Cotxes";
      PieSample2 = "Telèfons";
      PieSample3 = "Taules";
      PieSample4 = "Monitors";
      PieSample5 = "Llums";
      PieSample6 = "Teclats";
      PieSample7 = "Bicis";
      PieSample8 = "Cadires";
      // A font family name rather than wording, so it stays the same as in other languages.
      GalleryLogoFont = "Courier New";
      Editing = "Editant {0}";
      GalleryStandard = "Estàndard";
      GalleryExtended = "Ampliades";
      GalleryFunctions = "Funcions";
      // The ampersand before a letter in these captions is the Windows Forms access-key marker: it
      // is not displayed, and the letter after it is underlined and used as the keyboard shortcut,
      // so "E&dita el gràfic..." binds to D.
      EditChart = "E&dita el gràfic...";
      PrintPreview = "&Previsualiza...";
      ExportChart = "E&xporta el gràfic...";
      CustomAxes = "Eixos personalitzats...";
      Options = "&Opcions...";
      OnlineSupport = "&Suport al Web...";
      // Two slots, so both values must still be supplied when this message is formatted; the first
      // appears before the colon and the second at the end.
      InvalidEditorClass = "{0}: Classe Editor no és vàlida: {1}";
      MissingEditorClass = "{0}: no té un quadre d'edició";
      GalleryArrow = "Fletxa";
      ExpFinish = "&Finalitza";
      ExpNext = "&Següent >";
      GalleryGantt = "Gantt";
      GanttSample1 = "Diseny";
      GanttSample2 = "Prototip";
      GanttSample3 = "Desenvolup.";
      GanttSample4 = "Vendes";
      GanttSample5 = "Marketing";
      GanttSample6 = "Testejar";
      GanttSample7 = "Manufact.";
      GanttSample8 = "Comprovant";
      GanttSample9 = "Nova versió";
      GanttSample10 = "Finances";
      ChangeSeriesTitle = "Canvi del títol de les sèries";
      NewSeriesTitle = "Nou títol de sèrie:";
      DateTime = "Data/hora";
      TopAxis = "Eix superior";
      BottomAxis = "Eix inferior";
      LeftAxis = "Eix esquerre";
      RightAxis = "Eix dret";
      SureToDelete = "Voleu eliminar {0}?";
      DateTimeFormat = "For&mat data/hora:";
      Default = "defecte: ";
      ValuesFormat = "For&mat Valors:";
      Maximum = "Màxim";
      Minimum = "Mínim";
      DesiredIncrement = "Increment desitjat {0}";
      IncorrectMaxMinValue = "El valor és incorrecte. {0}";
      EnterDateTime = "Introdueixi [nombre de dies] [hh:mm:ss]";
      SureToApply = "Voleu aplicar els canvis?";
      SelectedSeries = "(Sèries Seleccionades)";
      RefreshData = "&Refrescar dades";
      // These two are numbers held as strings like the rest of the members, so the English digits
      // are reused unchanged.
      DefaultFontSize = "8";
      DefaultEditorSize = "420";
      FunctionAdd = "Suma";
      FunctionSubtract = "Resta";
      FunctionMultiply = "Multiplica";
      FunctionDivide = "Divideix";
      FunctionHigh = "Alt";
      FunctionLow = "Baix";
      FunctionAverage = "Mitjana";
      GalleryShape = "Forma";
      GalleryBubble = "Bombolles";
      FunctionNone = "Copiar";
      None = "(cap)";
      CheckPointerSize = "La grandària del punter ha de ser major que zero";
      About = "&Referència de TeeChart...";
      DataSet = "Taula/consulta";
      AskDataSet = "&Taula/consulta:";
      SingleRecord = "Registre únic";
      AskDataSource = "&Font de dades:";
      Summary = "Sumari";
      FunctionPeriod = "El període de la funció ha de ser >= 0";
      ClearImage = "Nete&ja";
      BrowseImage = "&Obra...";
      WizardSureToClose = "Esteu segur de voler tancar l'Assistent de TeeChart?";
      FieldNotFound = "El camp {0} no existeix";
      DepthAxis = "Prof. eix";
      PieOther = "Altre";
      // Sample text and digits that need no translation, kept identical to the source values.
      ShapeGallery1 = "abc";
      ShapeGallery2 = "123";
      ValuesPie = "Pastís";
      ValuesBar = "Barra";
      ValuesAngle = "Angle";
      ValuesGanttStart = "Inici";
      ValuesGanttEnd = "Fi";
      ValuesGanttNextTask = "Prop.tasca";
      ValuesBubbleRadius = "Radi";
      ValuesArrowEndX = "FiX";
      ValuesArrowEndY = "FiY";
      Legend = "Llegenda";
      Title = "Títol";
      Foot = "Peu";
      Period = "Període";
      // PeriodRange is assigned again further down with an error message; that later value is the
      // one PeriodRange holds after this method returns, so this label has no effect on the final
      // text.
      PeriodRange = "Marge període";
      CalcPeriod = "Calcular {0} cada:";
      SmallDotsPen = "Puntejat";
      InvalidTeeFile = "L'arxiu *.ten conté un gràfic no vàlid";
      WrongTeeFileFormat = "El format de l'arxiu *.ten és incorrecte";
      EmptyTeeFile = "L'arxiu *.ten és buit";
      CustomAxesEditor = "Personalitzat ";
      Series = "Sèries";
      SeriesList = "Sèries...";
      PageOfPages = "Pàgina {0} de {1}";
      FileSize = "{0} bytes";
      First = "Primer";
      Prior = "Anterior";
      Next = "Següent";
      Last = "Últim";
      Insert = "Insereix";
      Delete = "Elimina";
      Edit = "Edita...";
      Post = "Desa";
      Cancel = "Cancel·la";
      All = "(totes)";
      Index = "Índex";
      Text = "Text";
      AsBMP = "com Bitmap";
      // Each filter string follows the file-dialog pattern of description and file pattern
      // separated by a pipe; only the description half is translated, and the "*.bmp" pattern must
      // stay as written or the dialog would match other files.
      BMPFilter = "Bitmaps (*.bmp)|*.bmp";
      AsEMF = "com Metafile";
      // Two description-and-pattern pairs in one string; the dialog reads the four pipe-separated
      // parts as two choices, so the pipe count must stay even.
      EMFFilter = "Enhanced Metafiles (*.emf)|*.emf|Metafiles (*.wmf)|*.wmf";
      ExportPanelNotSet = "La propietat del plafó no està assignat en format d'exportació";
      Normal = "Normal";
      NoBorder = "Sense vores";
      Dotted = "Punts";
      Colors = "Colors";
      Filled = "Ple";
      Marks = "Marques";
      Stairs = "Escales";
      Points = "Punts";
      Height = "Altura";
      Hollow = "Buit";
      Point2D = "Punt 2D";
      Triangle = "Triangle";
      Star = "Estrella";
      Circle = "Cercle";
      DownTri = "Triang. inv.";
      Cross = "Creu";
      Diamond = "Diamant";
      // NoLines is set again later to the same Catalan text, so its final value does not depend on
      // which assignment runs last.
      NoLines = "Sense línies";
      Stack100 = "Apilat 100%";
      Pyramid = "Piràmide";
      Ellipse = "El·lipse";
      InvPyramid = "Piràmide inv.";
      Sides = "Cares";
      SideAll = "Totes les cares";
      Patterns = "Patrons";
      Exploded = "Expandit";
      Shadow = "Ombra";
      SemiPie = "Semi-pastís";
      Rectangle = "Rectangle";
      VertLine = "Lín.Vert.";
      HorizLine = "Lín.Horit.";
      Line = "Línia";
      Cube = "Cub";
      DiagCross = "Aspa";
      CanNotFindTempPath = "No es pot localitzar la carpeta Temp";
      CanNotCreateTempChart = "No es pot crear l'arxiu Temp";
      CanNotEmailChart = "No es pot enviar el gràfic per correu electrònic. S'ha produït un error Mapi: {0}";
      // With an out-of-range index of 12 and a highest valid index of 9, this formats as "...fora
      // dels límits 12(0 a 9).", with no space before the parenthesis as in the literal.
      SeriesDelete = "Esborra les sèries: l'índex del valor està fora dels límits {0}(0 a {1}).";
      AskLanguage = "&Llenguatge...";
      GalleryPolar = "Polar";
      GalleryRose = "Rosa";
      GalleryCandle = "Espelma";
      GalleryVolume = "Volum";
      GallerySurface = "Superfície";
      GalleryContour = "Contorn";
      GalleryBezier = "Bézier";
      GalleryPoint3D = "Punts 3D";
      GalleryRadar = "Radar";
      GalleryDonut = "Bunyol";
      GalleryCursor = "Cursor";
      GalleryBar3D = "Barres 3D";
      GalleryBigCandle = "Espelma gran";
      GalleryLinePoint = "Punt Línia";
      GalleryHistogram = "Histograma";
      GalleryWaterFall = "Caiguda d'Aigua";
      GalleryWindRose = "Rosa dels Vents";
      GalleryClock = "Rellotge";
      GalleryColorGrid = "Graella de Color";
      GalleryBoxPlot = "Esquema Vertical";
      GalleryHorizBoxPlot = "Esquema Horitz.";
      GalleryBarJoin = "Unió de Barres";
      GallerySmith = "Smith";
      GalleryPyramid = "Piràmide";
      GalleryMap = "Mapa";
      PolyDegreeRange = "El grau polinomial ha d'estar entre 1 i 20";
      AnswerVectorIndex = "L'índex de vector de resposta ha d'estar entre 1 i {0}";
      FittingError = "No es pot calcular l'ajust.";
      // This second assignment to PeriodRange replaces the earlier label "Marge període", leaving
      // the validation message as the member's final value.
      PeriodRange = "El període ha de ser >= 0";
      ExpAverageWeight = "El pes de mitja exp. ha d'estar entre 0 i 1";
      GalleryErrorBar = "Barres d'Error";
      GalleryError = "Error";
      GalleryHighLow = "Alt-baix";
      FunctionMomentum = "Moment";
      // Multi-word gallery and function names insert character code 10, a line feed, so each part
      // shows on its own line; "Moment" followed by a line feed and "Divisió" renders on two
      // lines.
      FunctionMomentumDiv = "Moment" + ((char)10) + "Divisió";
      FunctionExpAverage = "Mitja Exp.";
      FunctionMovingAverage = "Mitja Mòbil";
      FunctionExpMovAve = "Mitja Mòbil" + ((char)10) + "Exponencial";
      FunctionRSI = "R.S.I.";
      FunctionCurveFitting = "Ajustament" + ((char)10) + "a Corba";
      FunctionTrend = "Tendència";
      FunctionExpTrend = "Tendència" + ((char)10) + "Exponencial";
      FunctionLogTrend = "Tendència" + ((char)10) + "Logarítmica";
      FunctionCumulative = "Cumulatiu";
      FunctionStdDeviation = "Desviació" + ((char)10) + "Estàndard";
      FunctionBollinger = "Bollinger";
      FunctionRMS = "Arrel Mitja" + ((char)10) + "Cuadrada";
      FunctionMACD = "MACD";
      FunctionStochastic = "Estocàstic";
      FunctionADX = "ADX";
      FunctionCount = "Compte";
      LoadChart = "Obra TeeChart...";
      SaveChart = "Desa TeeChart...";
      TeeFiles = "Arxius TeeChart Pro";
      GallerySamples = "Altres";
      GalleryStats = "Estadístiques";
      CannotFindEditor = "No es pot localitzar la fitxa d'edició de {0}";
      CannotLoadChartFromURL = "S'ha produït un error de còdig: {0} descarregant el gràfic d'URL: {1}";
      CannotLoadSeriesDataFromURL = "S'ha produït un error de còdig: {0} descarregant dades de les sèries d'URL: {1}";
      Test = "Test...";
      ValuesDate = "Data";

      ValuesOpen = "Obertura";
      ValuesHigh = "Alt";
      ValuesLow = "Baix";
      ValuesClose = "Tancament";

      ValuesOffset = "Desplaçament";
      ValuesStdError = "Error est.";

      Grid3D = "Graella 3D";
      LowBezierPoints = "El nombre de punts Bézier ha de ser > 1";
      CommanMsgNormal = "Normal";
      CommanMsgEdit = "Edita";
      CommanMsgPrint = "Imprimeix";
      CommanMsgCopy = "Copia";
      CommanMsgSave = "Desa";
      CommanMsg3D = "3D";
      // The degree signs sit right after each slot, so arguments 45 and 30 show "Rotació: 45°
      // Elevació: 30°".
      CommanMsgRotating = "Rotació: {0}° Elevació: {1}°";
      CommanMsgRotate = "Rota";
      CommanMsgMoving = "Desp.horitz.: {0} Desp.vert.: {1}";
      CommanMsgMove = "Mou";
      CommanMsgZooming = "Ampliació: {0} %%";
      CommanMsgZoom = "Amplia";
      CommanMsgDepthing = "3D: {0} %%";
      CommanMsgDepth = "Profunditat";
      CommanMsgChart = "Gràfic";
      CommanMsgPanel = "Plafó";
      CommanMsgRotateLabel = "Arrossegueu {0} per a rotar";
      CommanMsgMoveLabel = "Arrossegueu {0} per a moure";
      CommanMsgZoomLabel = "Arrossegueu {0} per a ampliar";
      CommanMsgDepthLabel = "Arrossegueu {0} per a profunditat 3D";
      // These hint strings take no format arguments and are complete sentences as stored.
      CommanMsgNormalLabel = "Arrossegueu botó esq. per a ampliar, dt. per a desplaçar";
      CommanMsgNormalPieLabel = "Arrossegueu un troç de pastís pastis per separar-lo";
      CommanMsgPieExploding = "Troç: {0} Separat: {1} %%";

      TriSurfaceLess = "El nombre de punts ha de ser >= 4";
      // Whitespace between the operator and the literal does not affect the stored string.
      TriSurfaceAllColinear =	"Tots els punts estan alineats";
      TriSurfaceSimilar = "Els puntos són semblants - no es pot executar";
      GalleryTriSurface = "Sup. Triangles";
      AllSeries = "Totes les Sèries";
      GalleryFinancial = "Financeres";
      CursorTool = "Cursor";
      DragMarksTool = "Arrossega Marques";
      AxisArrowTool = "Fletxes en Eixos";
      DrawLineTool = "Dibuixa Línia";
      NearestTool = "Punt més Pròxim";
      ColorBandTool = "Bandes de Color";
      ColorLineTool = "Línies de Color";
      RotateTool = "Gira";
      ImageTool = "Imatge";
      MarksTipTool = "Marques";
      AnnotationTool = "Anotació";
      CantDeleteAncestor = "No es pot eliminar el predecessor";
      Load = "Carrega...";
      // Not translated: the value is a document address, and the same address is kept in the
      // Catalan setup.
      DefaultDemoTee = "http://www.chartvendor.example/demo.ten";
      NoSeriesSelected = "No hi ha Sèries seleccionades";
      CandleBar = "Barra";
      CandleNoOpen = "Sense obertura";
      CandleNoClose = "Sense tancament";
      // Repeats the value given earlier to NoLines; after this line the member still reads "Sense
      // línies".
      NoLines = "Sense línies";
      NoHigh = "Sense valor alt";
      NoLow = "Sense valor baix";
      ColorRange = "Marge de color";
      WireFrame = "Contorn cable";
      DotFrame = "Contorn punt";
      Positions = "Posicions";
      NoGrid = "Sense reixeta";
      NoPoint = "Sense punt";
      NoLine = "Sense línia";
      Labels = "Etiquetes";
      NoCircle = "Sense cercle";
      Lines = "Línies";
      Border = "Vora";
      SmithResistance = "Resistència";
      SmithReactance = "Reactància";
      Column = "Columna";
      Separator = "Separador";
      FunnelSegment = "Segment ";
      FunnelSeries = "Embut";
      // A numeric pattern rather than wording; if it is applied as a .NET custom numeric format,
      // the % sign scales the value by 100, so 0.256 becomes "25.60 %".
      FunnelPercent = "0.00 %";
      FunnelExceed = "Sobrepassa quota";
      // The leading space in this value and the next is part of the string, so text joined in
      // front of them keeps a gap; it has to be preserved if the wording changes.
      FunnelWithin = " entre quota";
      FunnelBelow = " o per sota de la quota";
      CalendarSeries = "Calendari";
      DeltaPointSeries = "Tendències";
      ImagePointSeries = "Imatge en Punt";
      ImageBarSeries = "Imatge en Barra";
      SeriesTextFieldZero = "SeriesText: ha de ser mes gran que zero.";
      AsJPEG = "com JPEG";
      JPEGFilter = "Arxius JPEG (*.jpg)|*.jpg";
      AsGIF = "com GIF";
      GIFFilter = "Arxius GIF (*.gif)|*.gif";
      AsPNG = "com PNG";
      PNGFilter = "Arxius PNG (*.png)|*.png";
      AsPCX = "com PCX";
      PCXFilter = "Arxius PCX (*.pcx)|*.pcx";
      AsVML = "com VML (HTM)";
      VMLFilter = "Arxius VML (*.htm)|*.htm";
      AsTIFF = "com TIFF";
      TIFFFilter = "Arxius TIFF (*.tif)|*.tif";
      Origin = "Origen";
      Transparency = "Transparéncia";
      Box = "Caixa";
      ExtrOut = "ExtrOut";
      MildOut = "MildOut";
      PageNumber = "Núm Pàgina";
      TextFile = "Arxius Texte";
      Gradient = "Gradient";
      DragPoint = "Arrosegar Punts";
      Property = "Propietat";
      Value = "Valor";
      Yes = "Sí";
      No = "No";
      Image = "(imatge)";
      // A formula label, identical across languages.
      FunctionCustom = "y = f(x)";
      AsPDF = "com PDF";
      PDFFilter = "Arxius PDF (*.pdf)|*.pdf";
      AsPS = "com PostScript";
      PSFilter = "Arxius PostScript (*.eps)|*.eps";
      HorizAreaSeries = "Àrea" + ((char)10) + "Horizontal";
      SelfStack = "Apilat auto";
      DarkPen = "Borde fosc";
      SelectFolder = "Seleccioni carpeta amb base de dades";
      ADOConnection = "&Conexió:";
      FunctionSmooth = "Suavitzat";
      FunctionCross = "Punts Tall";
      GridTranspose = "Rotació matriu 3D";
      FunctionCompress = "Compressió";
      ExtraLegendTool = "Llegenda Extra";
      FunctionCLV = "Close Location" + ((char)10) + "Value";
      FunctionOBV = "On Balance" + ((char)10) + "Volume";
      FunctionCCI = "Commodity" + ((char)10) + "Channel Index";
      FunctionPVO = "Oscil.lador" + ((char)10) + "Volum";
      SeriesAnimTool = "Animació Series";
      GalleryPointFigure = "Punt & Figura";
      Up = "Dalt";
      Down = "Abaix";
      GanttTool = "Arrastrar Gantt";
      XMLFile = "Arxiu XML";
      GridBandTool = "Quadrícules de color";
      FunctionPerf = "Rendiment";
      GalleryGauge = "Indicador";
      GalleryGauges = "Indicadors";
      ValuesVectorEndZ = "EndZ";
      GalleryVector3D = "Vector 3D";
      Gallery3D = "3D";
      GalleryTower = "Torres";
      SingleColor = "Un Color";
      Cover = "Coberta";
      Cone = "Con";
      PieTool = "Porcions Pastís";
      Confirm = "Confirmar";
      ColorGridSeriesRangeExceed = "Els valors superen el rang permès en una ColorGrid regular";
      GalleryCircularGauge = "Indicador" + ((char)10) + "Circular";
      GalleryEquiVolume = "Equi-Volum";
      GalleryErrorPoint = "Punts d'Error";
      GalleryErrorPoint3D = "Punts3D d'Error";
      HorizHistogramSeries = "Histograma" + ((char)10) + "Horizontal";
      GalleryIsoSurface = "Iso-Superfície";
      GalleryKnobGauge = "Indicador" + ((char)10) + "Regulador";
      GalleryLinearGauge = "Indicador" + ((char)10) + "Lineal";
      MapSeries = "Mapa";
      WorldMapSeries = "Mapa Mundi";
      GalleryNumericGauge = "Indicador" + ((char)10) + "Numèric";
      GalleryOrgChart = "Organitzatiu";
      GalleryPolarBar = "Polar Barres";
      PolarGridSeries = "Polar" + ((char)10) + "Quadrícula";
      GalleryTagCloud = "Núvol d'Etiquetes";
      GalleryTreeMap = "Mapa Arbori";
      // Three parts joined by line feeds, so this name renders on three lines: "Indicador",
      // "Lineal", "Vertical".
      GalleryVerticalLinearGauge = "Indicador" + ((char)10) + "Lineal" + ((char)10) + "Vertical";
      GalleryVolumePipe = "Volum Tubular";
      TernarySeries = "Ternari";
      AxisBreaksTool = "Eix Dividit";
      AxisBreaksSummary = "Divisions als eixos del gràfic.";
      AnnotationSummary ="Mostra textos personalitzats a qualsevol lloc dins del gràfic.";
      ColorBandSummary = "Mostra rectangles acolorits (bandes) a l'eix i posició especificats.";
      GridBandSummary = "Mostra rectangles acolorits (bandes) a les quadrícules de l'eix especificat.";
      BannerTool = "Eina de pancarta";
      BannerToolSummary = "Text amb moviment i parpelleig.";
      DataTableTool = "Taula de Dades";
      DataTableToolSummary = "Mostra una taula tipus Excel al costat dels eixos verticals o horitzontals.";
      FibonacciTool = "Fibonacci";
      FibonacciToolDesc = "Mostra arcs o ventalls Fibonacci basats en línies especificades de tendències.";
      RotateSummary ="Permet la rotació del gràfic amb el boto del ratolí.";
      LegendPaletteTool = "Paleta de Llegenda";
      LegendPaletteToolSummary = "Mosta una llegenda feta amb els colors d'un sèrie 3D de paleta.";
      ColorLineSummary ="Mostra una línia que s'arrossega a través dels eixos.";
      ExtraLegendSummary = "Mostra una llegenda personalitzada a qualsevol lloc dins del gràfic.";
      SeriesBandTool = "Banda de Sèrie";
      SeriesBandToolSummary = "Mostra una banda entre dues sèries lineals.";
      SeriesRegionTool = "Regió de Sèrie";
      SeriesRegionToolSummary = "Pinta l'àrea sota d'una curva.";
      SeriesStatsTool = "Estadístiques de Sèrie";
      SeriesStatsToolSummary = "Calcula unes dades estadístiques estàndards per una sèria especificada.";
      SubChartTool = "Sub-Gràfic";
      SubChartToolSummary = "Múltiples gràfics dins d'un mateix gràfic.";
      // Each Msg1 and Msg2 pair covers one platform: the first states the evaluation status and
      // the second points to ordering. Only the sentence text is translated; the address in each
      // second message is kept exactly as in the other languages.
      ExpireMsg1_WP = "Aquesta és una versió d'AVALUACIÓ de TeeChart per a Windows Phone.";
      ExpireMsg2_WP = "Si us plau, demaneu la versió COMPLETA a http://www.chartvendor.example/order";
      // The pair for the desktop forms build uses different wording from the other platforms: the
      // first message reports that the evaluation has expired instead of only naming the platform.
      ExpireMsg1_WinForm= "Aquesta versió d'AVALUACIÓ de TeeChart EVALUATION ha expirat.";
      ExpireMsg2_WinForm= "Si us plau, veieu http://www.chartvendor.example/order per una versió més actual.";
      ExpireMsg1_WinStore = "Aquesta és una versió d'AVALUACIÓ de TeeChart per a Windows Store.";
      ExpireMsg2_WinStore = "Si us plau, demaneu la versió COMPLETA a http://www.chartvendor.example/order";
      ExpireMsg1_Android = "Aquesta és una versió d'AVALUACIÓ de TeeChart per a Xamarin.Android.";
      ExpireMsg2_Android = "Si us plau, demaneu la versió COMPLETA a http://www.chartvendor.example/order";
      ExpireMsg1_Silverlight = "Aquesta és una versió d'AVALUACIÓ de TeeChart per a Silverlight.";
      ExpireMsg2_Silverlight = "Si us plau, demaneu la versió COMPLETA a http://www.chartvendor.example/order";
      ExpireMsg1_WPF = "Aquesta és una versió d'AVALUACIÓ de TeeChart per a WPF.";
      ExpireMsg2_WPF = "Si us plau, demaneu la versió COMPLETA a http://www.chartvendor.example/order";
    }
  }
}
