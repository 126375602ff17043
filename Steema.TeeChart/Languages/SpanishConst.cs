/*
 * Replaces the shared static caption and message strings held by Texts with Spanish versions.
 * SetTexts first calls English.SetTexts so that the entries start from their English values, then
 * assigns Spanish text over most of them; an entry that is not assigned here keeps its English
 * value. The strings are static members, so one call changes the text seen by every later reader
 * in the process, and a later call to another language's SetTexts replaces it again. The class
 * holds no instance state and only carries this one static routine.
 */
namespace Steema.TeeChart.Languages
{
	
	///////////////////////////////////////////////////////
	// Text Constants in Spanish.
	//


	internal sealed class SpanishConst : Texts
	{

		/// <summary>
		/// Takes no arguments and returns nothing; its whole effect is the chain of assignments
		/// below. It can be called again at any time to reapply Spanish after another language has
		/// been set.
		/// </summary>
		public static void SetTexts()
		{
			// Must stay first. It gives the entries their English values, and the Spanish
			// assignments after it overwrite them. If it ran after them, it would undo the Spanish
			// text. Any entry this method leaves out shows in English.
			English.SetTexts();

			// This block holds messages for out-of-range settings. Comparisons such as "> 0" or
			// ">= 2" are only words inside the text. This code stores strings and checks no
			// values.
			Texts.LegendFirstValue="Valor de primera leyenda debe ser > 0";
			Texts.LegendColorWidth="Ancho de Color de leyenda > 0%";
			Texts.SeriesSetDataSource="No hay Gráfico padre para validar DataSource";
			// {0} is a composite-format placeholder. A translation must keep every such marker.
			// Otherwise the value meant for it no longer appears when the string is formatted with
			// its arguments.
			Texts.SeriesInvDataSource = "DataSource no válido: {0}";
			Texts.FillSample="Rellenar valores ejemplo, número de valores debe ser > 0";
			Texts.AxisLogDateTime="Eje Fecha/Hora no puede ser Logarítmico";
			Texts.AxisLogNotPositive="Valores Min y Max de Eje Logarítmico deben ser >= 0";
			Texts.AxisLabelSep="% Separación de etiquetas debe ser > 0";
			Texts.AxisIncrementNeg="Incremento de eje debe ser >= 0";
			Texts.AxisMinMax="Valor mínimo de eje debe ser <= Mínimo";
			Texts.AxisMaxMin="Valor máximo de eje debe ser >= Mínimo";
			Texts.AxisLogBase="Base de eje logarítmico debe ser >= 2";
			Texts.MaxPointsPerPage="Número de puntos por página debe ser >= 0";
			// Two placeholders, which the sentence reads as the lower and upper limit. A
			// translation may reorder the words around them, but it must keep both {0} and {1}.
			Texts.Percent3D="% Efecto 3D debe estar entre {0} y {1}";
			Texts.CircularSeries = "No se permiten referencias circulares de series";
			Texts.WarningHIColor="Para una mejor visualización se requiere color de 16k";
			Texts.DefaultPercentOf="{0} de {1}";
			// The char '\n' joined to the strings gives a two-line result. With {0} as "25" and
			// {1} as "200", the formatted text is "25" on one line and "de 200" on the next.
			Texts.DefaultPercentOf2="{0}" + '\n' + "de {1}";
			Texts.AxisTitle="Título Eje";
			Texts.AxisLabels="Etiquetas Eje";
			Texts.RefreshInterval = "Intervalo de refresco debe estar entre 0 y 60";
			Texts.SeriesParentNoSelf="¡El Series.ParentChart no soy yo!";

			// Gallery captions are short names for chart styles. They are plain text with no
			// placeholders, so only their length on screen limits a translation.
			Texts.GalleryLine="Línea";
			Texts.GalleryPoint="Punto";
			Texts.GalleryArea="Area";
			Texts.GalleryBar="Barra";
			Texts.GalleryHorizBar="Barra Horiz.";
			Texts.Stack="Apilado";
			Texts.GalleryPie="Pastel";
			Texts.GalleryCircled="Circular";
			Texts.GalleryFastLine="Línea rápida";
			Texts.GalleryHorizLine="Línea Horiz.";
			// The eight PieSample entries are sample category labels. They are display text only
			// and can be reworded freely.
			Texts.PieSample1="Coches";
			Texts.PieSample2="Teléfonos";
			Texts.PieSample3="Tablas";
			Texts.PieSample4="Monitores";
			Texts.PieSample5="Lámparas";
			Texts.PieSample6="Teclados";
			Texts.PieSample7="Bicis";
			Texts.PieSample8="Sillas";
			// This value is a font family name, not a word. It is kept as is rather than
			// translated, because a translated name would no longer name that font.
			Texts.GalleryLogoFont="Courier New";
			Texts.Editing="Editando {0}";

			Texts.GalleryStandard="Estandard";
			Texts.GalleryExtended="Extendidas";
			Texts.GalleryFunctions="Funciones";
			// The & before a letter follows the menu access-key convention: the next letter
			// becomes the shortcut. In a translation it should sit on a letter of the new word,
			// and two captions in the same menu should not share a letter.
			Texts.EditChart="E&ditar Gráfico...";
			Texts.PrintPreview="&Previsualizar...";
			Texts.ExportChart="E&xportar Gráfico...";
			Texts.CustomAxes="Ejes Pe&rsonalizados...";
			Texts.Options="&Opciones...";
			Texts.OnlineSupport="&Soporte en Web...";
			Texts.InvalidEditorClass="{0}: Clase Editor no válida: {1}";
			Texts.MissingEditorClass="{0}: no tiene cuadro de edición";

			Texts.GalleryArrow="Flecha";
			Texts.ExpFinish="&Finalizar";
			Texts.ExpNext="&Siguiente >";
			Texts.GalleryGantt = "Gantt";
			// The ten GanttSample entries are sample task names, display text only. They are
			// numbered 1 to 10 with no gaps, so a new sample means a new member rather than a
			// reused one.
			Texts.GanttSample1="Diseño";
			Texts.GanttSample2="Prototipo";
			Texts.GanttSample3="Desarrollo";
			Texts.GanttSample4="Ventas";
			Texts.GanttSample5="Marketing";
			Texts.GanttSample6="Testear";
			Texts.GanttSample7="Manufac.";
			Texts.GanttSample8="Debugando";
			Texts.GanttSample9="Nueva Versión";
			Texts.GanttSample10="Finanzas";
			Texts.ChangeSeriesTitle="Cambiar Título de Series";
			Texts.NewSeriesTitle="Nuevo Título de Serie:";
			Texts.DateTime="Fecha/Hora";

			Texts.TopAxis="Eje superior";
			Texts.BottomAxis="Eje inferior";
			Texts.LeftAxis="Eje izquierdo";
			Texts.RightAxis="Eje derecho";
			Texts.SureToDelete="¿Eliminar {0} ?";
			// The & sits inside the word, so the access key is the letter after it, "m" here, not
			// the first letter.
			Texts.DateTimeFormat="For&mato Fecha/Hora:";
			Texts.Default="Defecto: ";
			Texts.ValuesFormat="For&mato Valores:";
			Texts.Maximum="Máximo";
			Texts.Minimum="Mínimo";
			Texts.DesiredIncrement="Incremento Deseado {0}";
			Texts.IncorrectMaxMinValue="Valor incorrecto. {0}";
			Texts.EnterDateTime = "Introduzca [Nº de días] [hh:mm:ss]";
			Texts.SureToApply="¿Aplicar cambios?";
			Texts.SelectedSeries = "(Series Seleccionadas)";
			Texts.RefreshData="&Refrescar datos";

			// These two entries hold numbers as strings, set per language like the captions around
			// them. They are not words to translate.
			Texts.DefaultFontSize="10";
			Texts.DefaultEditorSize="419";
			Texts.FunctionAdd="Sumar";
			Texts.FunctionSubtract="Restar";
			Texts.FunctionMultiply="Multiplicar";
			Texts.FunctionDivide="Dividir";
			Texts.FunctionHigh="Alto";
			Texts.FunctionLow="Bajo";
			Texts.FunctionAverage="Media";
			Texts.GalleryShape="Forma";

			Texts.GalleryBubble="Burbujas";
			Texts.FunctionNone="Copiar";
			Texts.None="(ninguno)";
			Texts.CheckPointerSize="Tamaño de puntero debe ser mayor que cero";
			Texts.About="&Acerca de TeeChart...";
			Texts.DataSet="Tabla/consulta";
			Texts.AskDataSet="&Tabla/consulta:";
			Texts.SingleRecord="Registro único";
			Texts.AskDataSource="&Fuente de datos:";

			Texts.Summary="Sumario";
			Texts.FunctionPeriod="El periodo de la función debe ser >= 0";
			Texts.ClearImage="Quita&r";
			Texts.BrowseImage="&Abrir...";
			Texts.WizardSureToClose="¿Está seguro de cerrar el Asistente TeeChart?";
			Texts.FieldNotFound="El campo {0} no existe"; 

			Texts.DepthAxis="Eje Prof.";
			Texts.PieOther="Otro";
			// These entries are sample text rather than language, so they stay the same in every
			// language.
			Texts.ShapeGallery1="abc";
			Texts.ShapeGallery2="123";

			Texts.ValuesPie="Pastel";
			Texts.ValuesBar="Barra";
			Texts.ValuesAngle="Angulo";
			Texts.ValuesGanttStart="Comienzo";
			Texts.ValuesGanttEnd="Fin";
			Texts.ValuesGanttNextTask="ProxTarea";

			Texts.ValuesBubbleRadius="Radio";
			Texts.ValuesArrowEndX="Fin X";
			Texts.ValuesArrowEndY="Fin Y";
			Texts.Legend="Leyenda";
			Texts.Title="Título";
			Texts.Foot="Pie";
			Texts.Period="Periodo";
			Texts.PeriodRange="Rango Periodo";
			Texts.CalcPeriod="Calcular {0} cada:";

			Texts.SmallDotsPen="Puntitos";
			Texts.InvalidTeeFile="Gráfico no válido en archivo *.ten";

			Texts.WrongTeeFileFormat="Formato de archivo *.ten incorrecto";
			Texts.EmptyTeeFile = "Empty *.ten file";
			Texts.CustomAxesEditor="Personalizado ";
			Texts.Series="Series";
			Texts.SeriesList="Series...";
			Texts.PageOfPages="Página {0} de {1}";
			Texts.FileSize="{0} bytes";
			Texts.First="Primero";
			Texts.Prior="Anterior";
			Texts.Next="Siguiente";
			Texts.Last="Último";
			Texts.Insert="Insertar";
			Texts.Delete="Eliminar";
			Texts.Edit="Editar";
			Texts.Post="Guardar";
			Texts.Cancel="Cancelar";
			Texts.All="(todas)";
			Texts.Index="Indice";
			Texts.Text="Texto";
			Texts.AsBMP="como Bitmap";
			// File-dialog filter strings alternate a description and a pattern, separated by |.
			// Only the description before each | is translated; the *.bmp pattern after it must
			// stay exact.
			Texts.BMPFilter="Bitmaps (*.bmp)|*.bmp";
			Texts.AsEMF="como Metafile";
			// Two description/pattern pairs give four |-separated parts: "Metafiles mejorados
			// (*.emf)", "*.emf", "Metafiles (*.wmf)", "*.wmf". Dropping a | would pair a
			// description with the wrong pattern.
			Texts.EMFFilter="Metafiles mejorados (*.emf)|*.emf|Metafiles (*.wmf)|*.wmf";
			Texts.ExportPanelNotSet="La propiedad Panel no está asignada.";

			Texts.Normal="Normal";
			Texts.NoBorder="Sin Borde";
			Texts.Dotted="Puntos";
			Texts.Colors="Colores";
			Texts.Filled="Relleno";
			Texts.Marks="Marcas";
			Texts.Stairs="Escaleras";

			Texts.Points="Puntos";
			Texts.Height="Altura";
			Texts.Hollow="Hueco";
			Texts.Point2D="Punto 2D";
			Texts.Triangle="Triángulos";
			Texts.Star="Estrella";
			Texts.Circle="Circulo";
			Texts.DownTri="Tri. Bajo";
			Texts.Cross="Cruz";
			Texts.Diamond="Diamante";
			Texts.NoLines="Sin líneas";
			Texts.Stack100="Apilado 100%";
			Texts.Pyramid="Pirámide";
			Texts.Ellipse="Elipse";
			Texts.InvPyramid="Pirámide Inv.";
			Texts.Sides="Caras";
			Texts.SideAll="Todas las caras";
			Texts.Patterns="Patrones";
			Texts.Exploded="Expandido";
			Texts.Shadow="Sombra";
			Texts.SemiPie="Semi Tarta";
			Texts.Rectangle="Rectángulo";
			Texts.VertLine="Lín.Vert.";
			Texts.HorizLine="Lín.Horiz.";
			Texts.Line="Línea";
			Texts.Cube="Cubo";
			Texts.DiagCross="Aspa";

			Texts.CanNotFindTempPath="No se puede localizar la carpeta Temp";
			Texts.CanNotCreateTempChart="No se puede crear archivo Temp";
			Texts.CanNotEmailChart="No se puede enviar Gráfico por correo elec. Error Mapi: {0}";
			// The text reads {0} as the rejected series index and {1} as the top of the allowed
			// range, written as "(0 a {1})". Both placeholders must survive translation, in this
			// order of meaning.
			Texts.SeriesDelete="Borrar Series: Indice de Series fuera de límites {0} (0 a {1}).";
			Texts.AskLanguage="&Lenguaje...";
			Texts.GalleryPolar="Polar";
			Texts.GalleryRose="Rosa";
			Texts.GalleryCandle="Vela";
			Texts.GalleryVolume="Volumen";
			Texts.GallerySurface="Superfície";
			Texts.GalleryContour="Contorno";
			Texts.GalleryBezier="Bezier";
			Texts.GalleryPoint3D="Puntos 3D";
			Texts.GalleryRadar="Radar";
			Texts.GalleryDonut="Donut";
			Texts.GalleryCursor="Cursor";
			Texts.GalleryBar3D="Barras 3D";
			Texts.GalleryBigCandle="Vela Grande";
			Texts.GalleryLinePoint="Punto Línea";
			Texts.GalleryHistogram="Histograma";
			Texts.GalleryWaterFall="Caida de Agua";
			Texts.GalleryWindRose="Rosa de Vientos";
			Texts.GalleryClock="Reloj";
			Texts.GalleryColorGrid="Rejilla de Color";
			Texts.GalleryBoxPlot="Esquema Vertical";
			Texts.GalleryHorizBoxPlot="Esquema Horizontal";
			Texts.GalleryBarJoin="Union de Barras";
			Texts.GallerySmith="Smith";
			Texts.GalleryPyramid="Pirámide";
			Texts.GalleryMap="Mapa";

			// The limits 1 and 20 are written into the text, not passed as placeholders. The
			// message states those two numbers whatever values are in use elsewhere.
			Texts.PolyDegreeRange="El grado polinomial debe estar entre 1 y 20";
			Texts.AnswerVectorIndex="El índice de matriz de vectores debe estar entre 1 y {0}";
			Texts.FittingError="No es posible calcular el ajuste";
			Texts.PeriodRange="El periodo debe ser >= 0";
			Texts.ExpAverageWeight="Peso de Promedio Exp. debe estar entre 0 y 1";
			Texts.GalleryErrorBar="Barras de Error";
			Texts.GalleryError="Error";
			Texts.GalleryHighLow="Alto-Bajo";

			Texts.FunctionMomentum="Momento";
			Texts.FunctionMomentumDiv="Mom. División";
			Texts.FunctionExpAverage="Promedio Exp.";
			Texts.FunctionMovingAverage="Media Móvil";
			Texts.FunctionExpMovAve="Media Móvil Exp.";
			Texts.FunctionRSI="R.S.I.";
			Texts.FunctionCurveFitting="Ajuste a Curva";
			Texts.FunctionTrend="Tendencia";
			Texts.FunctionExpTrend="Tendencia Exp.";
			Texts.FunctionLogTrend="Tendencia Logarítm.";
			Texts.FunctionCumulative="Acumular";
			Texts.FunctionStdDeviation="Desviación Estand.";
			Texts.FunctionBollinger="Bollinger";
			Texts.FunctionRMS="Raiz Media Cuad.";
			Texts.FunctionMACD="MACD";
			Texts.FunctionStochastic="Estocástico";
			Texts.FunctionADX="ADX";
			Texts.FunctionCount="Contar";
			Texts.LoadChart="Abrir TeeChart...";
			Texts.SaveChart="Guardar TeeChart...";
			Texts.TeeFiles="Archivos TeeChart Pro";
			Texts.GallerySamples="Otras";
			Texts.GalleryStats="Estadísticas";
			Texts.CannotFindEditor="No puedo localizar el formulario {0}";
			Texts.CannotLoadChartFromURL="Código de error: {0} descargando gráfico de Web: {1}";
			Texts.CannotLoadSeriesDataFromURL="Código de error: {0} descargando datos de series de Web: {1}";
			Texts.Test="Test...";
			Texts.ValuesDate="Fecha";
			Texts.ValuesOpen="Apertura";
			Texts.ValuesHigh="Alto";
			Texts.ValuesLow="Bajo";
			Texts.ValuesClose="Cierre";
			Texts.ValuesOffset = "Desplazar";
			Texts.ValuesStdError = "Error Est.";
			Texts.Grid3D="Rejilla3D";
			Texts.LowBezierPoints="Número de puntos Bezier debe ser > 1";
			Texts.CommanMsgNormal="Normal";
			Texts.CommanMsgEdit="Editar";
			Texts.CommanMsgPrint="Imprimir";
			Texts.CommanMsgCopy="Copiar";
			Texts.CommanMsgSave="Guardar";
			Texts.CommanMsg3D="3D";
			// The ° signs follow the placeholders, so each formatted angle is shown in degrees.
			// For example, 30 and 15 give "Rotación: 30° Elevación: 15°".
			Texts.CommanMsgRotating="Rotación: {0}° Elevación: {1}°";
			Texts.CommanMsgRotate="Rotar";
			Texts.CommanMsgMoving="Desp.Horiz.: {0} Desp.Vert.: {1}";
			Texts.CommanMsgMove="Mover";
			Texts.CommanMsgZooming="Ampliar: {0} %%";
			Texts.CommanMsgZoom="Ampliar";
			Texts.CommanMsgDepthing="3D: {0} %%";
			Texts.CommanMsgDepth="Profundidad";
			Texts.CommanMsgChart="Chart";
			Texts.CommanMsgPanel="Panel";
			Texts.CommanMsgRotateLabel="Arrastrar {0} para Rotar";
			Texts.CommanMsgMoveLabel="Arrastrar {0} para Mover";
			Texts.CommanMsgZoomLabel="Arrastrar {0} para Zoom";
			Texts.CommanMsgDepthLabel="Arrastrar {0} para Profundidad 3D";
			Texts.CommanMsgNormalLabel="Arrastrar botón izq. para ampliar, der. para desplazar";
			Texts.CommanMsgNormalPieLabel="Arrastrar Porción de Pastel para expandir.";
			Texts.CommanMsgPieExploding="Porción: {0} Expandida: {1} %%";
			Texts.TriSurfaceLess="Número de puntos debe ser >= 4";
			Texts.TriSurfaceAllColinear="Todos los puntos estan alineados.";
			Texts.TriSurfaceSimilar="Puntos similares - no se pueden calcular triángulos.";
			Texts.GalleryTriSurface="Sup. Triáng.";
			Texts.AllSeries="Todas las Series";
			Texts.Edit="Editar";
			Texts.GalleryFinancial="Financieras";
			Texts.CursorTool="Cursor";
			Texts.DragMarksTool="Arrastrar Marcas";
			Texts.AxisArrowTool="Flechas en Ejes";
			Texts.DrawLineTool="Dibujar Líneas";
			Texts.NearestTool="Punto más cercano";
			Texts.ColorBandTool="Bandas de color";
			Texts.ColorLineTool="Líneas de color";
			Texts.RotateTool="Rotar";
			Texts.ImageTool="Imagen";
			Texts.MarksTipTool="Marcas";
			Texts.AnnotationTool="Anotación";
			Texts.CantDeleteAncestor="No puedo eliminar componente heredado. (Ancestor)";
			Texts.Load="Cargar...";
			// Holds a location rather than a caption, so it is the same in every language and is
			// not translated.
			Texts.DefaultDemoTee="http://www.steema.com/demo.ten";
			Texts.NoSeriesSelected="No hay Series seleccionadas";
			Texts.CandleBar="Barras";
			Texts.CandleNoOpen="Sin Apertura";
			Texts.CandleNoClose="Sin Cierre";
			Texts.NoLines="Sin Líneas";
			Texts.NoHigh="Sin valor Alto";
			Texts.NoLow="Sin valor Bajo";
			Texts.ColorRange="Rango de Color";
			Texts.WireFrame="Alambres";
			Texts.DotFrame="Puntos";
			Texts.Positions="Posiciones";
			Texts.NoGrid="Sin rejilla";
			Texts.NoPoint="Sin punto";
			Texts.NoLine="Sin línea";
			Texts.Labels="Etiquetas";
			Texts.NoCircle="Sin circulo";
			Texts.Lines="Líneas";
			Texts.Border="Borde";
			Texts.SmithResistance="Resistencia";
			Texts.SmithReactance="Reactancia";
			Texts.Column="Columna";
			Texts.Separator="Separador";
			// The trailing space is part of the value. It shows wherever this string is joined to
			// a following value, as with the trailing space in CustomAxesEditor above.
			Texts.FunnelSegment="Segmento ";
			Texts.FunnelSeries="Embudo";
			// Read as a .NET custom numeric format, the % sign multiplies the value by 100 and
			// appends the percent sign. With this pattern, 0.256 shows as "25.60 %", always with
			// two decimals.
			Texts.FunnelPercent="0.00 %";
			Texts.FunnelExceed="Rebasar cuota";
			// FunnelWithin and FunnelBelow begin with a space that is part of the value. It
			// appears wherever these strings are placed after other text, so a translation should
			// keep it.
			Texts.FunnelWithin=" entre cuota";
			Texts.FunnelBelow=" o debajo de cuota";
			
			Texts.CalendarSeries="Calendario";
			Texts.DeltaPointSeries="Tendencias";
			Texts.ImagePointSeries="Imagen Punto";
			Texts.ImageBarSeries="Imagen Barra";

			Texts.SeriesTextFieldZero="SeriesText: El campo debe ser mayor que zero.";

			Texts.AsJPEG="como JPEG";
			Texts.JPEGFilter="Archivos JPEG (*.jpg)|*.jpg";
			Texts.AsGIF="como GIF";
			Texts.GIFFilter="Archivos GIF (*.gif)|*.gif";
			Texts.AsPNG="como PNG";
			Texts.PNGFilter="Archivos PNG (*.png)|*.png";
			Texts.AsPCX="como PCX";
			Texts.PCXFilter="Archivos PCX (*.pcx)|*.pcx";
			Texts.AsVML="como VML (HTM)";
			Texts.VMLFilter="Archivos VML (*.htm)|*.htm";
			Texts.AsTIFF="como TIFF";
			Texts.TIFFFilter="Archivos TIFF (*.tif)|*.tif";

			Texts.Origin="Origen";
			Texts.Transparency="Transparencia";

			Texts.Box="Caja";
			Texts.ExtrOut="ExtrOut";
			Texts.MildOut="MildOut";
			Texts.PageNumber="Núm Página";
			Texts.TextFile="Archivos Texto";
			Texts.Gradient="Gradiente";
			
			Texts.Property="Propiedad";
			Texts.Value="Valor";
			Texts.Yes="Sí";
			Texts.No="No";
			Texts.Image="(imagen)";

			Texts.DragPoint="Arrastrar Puntos";
			Texts.OpportunityValues="OpportunityValues";
			Texts.QuoteValues="QuoteValues";

			Texts.AsPDF="como &PDF";
			Texts.PDFFilter="Archivos PDF (*.pdf)|*.pdf";
			Texts.AsPS="como PostScript";
			Texts.PSFilter="Archivos PostScript (*.eps)|*.eps";

			// The '\n' splits the caption onto two lines, "Area" above "Horizontal". The same
			// pattern is used for the other multi-line gallery and function captions below.
			Texts.HorizAreaSeries="Area" + '\n' + "Horizontal";
			Texts.SelfStack="Apilado él mismo";
			Texts.DarkPen="Borde oscuro";
			Texts.SelectFolder="Seleccione carpeta base datos";
			Texts.ADOConnection="&Conexión:";
			Texts.FunctionSmooth="Suavizado";
			Texts.FunctionCross="Puntos de corte";
			Texts.GridTranspose="Invertir matriz 3D";
			Texts.FunctionCompress="Compresión";
			Texts.ExtraLegendTool="Leyenda Extra";
			// The indicator names in this group keep their English wording. A '\n' breaks each one
			// into two lines; for example, FunctionCCI shows "Commodity" over "Channel Index".
			Texts.FunctionCLV="Close Location" + '\n' + "Value";
			Texts.FunctionOBV="On Balance" + '\n' + "Volume";
			Texts.FunctionCCI="Commodity" + '\n' + "Channel Index";
			Texts.FunctionPVO="Volume" + '\n' + "Oscillator";
			Texts.SeriesAnimTool = "Animación de Series";
			Texts.GalleryPointFigure = "Punto y Figura";

			Texts.Up="Arriba";
			Texts.Down="Abajo";
			Texts.GanttTool="Arrastre Gantt";
			Texts.XMLFile = "Archivo XML";
			Texts.GridBandTool="Bandas de rejilla";

			Texts.FunctionPerf="Rendimiento";

			Texts.GalleryGauge="Indicador";
			Texts.GalleryGauges="Indicadores";
			Texts.GalleryVector3D="Vector 3D";
			Texts.Gallery3D="3D";
			Texts.GalleryTower="Torre";

			Texts.SingleColor="Un solo color";
			Texts.Cover="Cubierta";
			Texts.Cone="Cono";
			Texts.PieTool="Porciones Pastel";
			Texts.Confirm="Confirmar";

			Texts.ColorGridSeriesRangeExceed = "Los valores superan el limite permitido por Regular ColorGrid";

			Texts.GalleryCircularGauge = "Indicador" + '\n' + "Circular";
			Texts.GalleryEquiVolume = "Equi-Volumen";
			Texts.GalleryErrorPoint="Puntos de Error";
			Texts.GalleryErrorPoint3D="Puntos3D de Error";
			// The space before the '\n' is kept in the value, so the first line of this caption
			// ends with a space.
			Texts.HorizHistogramSeries = "Histograma " + '\n' + "Horizontal";
			Texts.GalleryIsoSurface = "Iso-Superficie ";
			Texts.GalleryKnobGauge = "Indicador" + '\n' + "Regulador";
			Texts.GalleryLinearGauge = "Indicador" + '\n' + "Lineal";
			Texts.MapSeries = "Mapa";
			Texts.WorldMapSeries = "Mapa Mundo";
			Texts.GalleryNumericGauge = "Indicador" + '\n' + "Numérico";
			Texts.GalleryOrgChart = "Organizativo";
			Texts.GalleryPolarBar = "Polar Barras";
			Texts.PolarGridSeries = "Polar" + '\n' + "Cuadrícula";
			Texts.GalleryTagCloud = "Nube de Etiquetas";
			Texts.GalleryTreeMap = "Mapa Arbóreo";
			// Two '\n' characters give a three-line caption: "Indicador", "Lineal", "Vertical".
			// This is one line more than the other gauge captions in this block.
			Texts.GalleryVerticalLinearGauge = "Indicador" + '\n' + "Lineal" + '\n' + "Vertical";
			Texts.GalleryVolumePipe = "Volumen Tubular";
			Texts.TernarySeries = "Ternario";

			Texts.AxisBreaksTool = "Eje Desglosado";
			// The Summary and Desc entries are one-sentence descriptions that go with the tool
			// names set next to them. Each pair, such as BannerTool and BannerToolSummary, is
			// translated together.
			Texts.AxisBreaksSummary = "Glosas a los ejes del gráfico.";
			Texts.AnnotationSummary = "Muestra textos personalizados a cualquier lugar dentro del gráfico.";
			Texts.ColorBandSummary = "Muestra rectángulos coloreados (bandas) en el eje y posición especificados.";
			Texts.GridBandSummary = "Muestra rectángulos coloreados (bandas) en las cuadrículas del eje especificado.";
			Texts.BannerTool = "Herramienta de pancarta";
			Texts.BannerToolSummary = "Texto con movimiento y parpadeo.";
			Texts.DataTableTool = "Tabla de Datos";
			Texts.DataTableToolSummary = "Muestra una tabla tipo Excel junto ejes verticales u horizontales.";
			Texts.FibonacciTool = "Fibonacci";
			Texts.FibonacciToolDesc = "Muestra arcos o abanicos Fibonacci basados \u200B\u200Ben líneas especificadas de tendencias.";
			Texts.RotateSummary = "Permite la rotación del gráfico con el botón del ratón.";
			Texts.LegendPaletteTool = "Paleta de Leyenda";
			Texts.LegendPaletteToolSummary = "Muestra una leyenda hecha con los colores de un serie 3D de paleta.";
			Texts.ColorLineSummary = "Muestra una línea que se arrastra a través de los ejes.";
			Texts.ExtraLegendSummary = "Muestra una leyenda personalizada en cualquier lugar dentro del gráfico.";
			Texts.SeriesBandTool = "Banda de Serie";
			Texts.SeriesBandToolSummary = "Muestra un lado entre dos series lineales.";
			Texts.SeriesRegionTool = "Región de Serie";
			Texts.SeriesRegionToolSummary = "Pinta el área debajo de una curva.";
			Texts.SeriesStatsTool = "Estadísticas de Serie";
			Texts.SeriesStatsToolSummary = "Calcula unos datos estadísticos estándares para una seria especificada.";
			Texts.SubChartTool = "Sub-Gráfico";
			Texts.SubChartToolSummary = "Múltiples gráficos dentro de un mismo gráfico.";
			
            // The expiry notices come in pairs for each target platform. The _1 entry names the
            // evaluation edition for that platform, and the _2 entry tells the reader where to
            // order. The two lines of a pair are set separately and can be translated on their
            // own.
            Texts.ExpireMsg1_WP =
                "Esta es una versión de EVALUACIÓN de TeeChart para Windows Phone.";

            Texts.ExpireMsg2_WP =
                "Por favor, pidan la versión COMPLETA a http://www.steema.com/order";

            // For Windows Forms, the first line of the pair says the evaluation has expired
            // instead of naming a platform. Its _2 line also differs from the other platforms'
            // second lines.
            Texts.ExpireMsg1_WinForm =
                "Esta versión de EVALUACIÓN de TeeChart evaluation ha expirado.";

            Texts.ExpireMsg2_WinForm =
                "Por favor, vean http://www.steema.com/order por una versión más actual.";

            Texts.ExpireMsg1_WinStore =
                "Esta es una versión de EVALUACIÓN de TeeChart para Windows Store.";

            Texts.ExpireMsg2_WinStore =
                "Por favor, pidan la versión COMPLETA a http://www.steema.com/order";

            Texts.ExpireMsg1_Android =
                "Esta es una versión de EVALUACIÓN de TeeChart para Xamarin.Android.";

            Texts.ExpireMsg2_Android =
                "Por favor, pidan la versión COMPLETA a http://www.steema.com/order";

            Texts.ExpireMsg1_Silverlight =
                "Esta es una versión de EVALUACIÓN de TeeChart para Silverlight.";

            Texts.ExpireMsg2_Silverlight =
                "Por favor, pidan la versión COMPLETA a http://www.steema.com/order";

            Texts.ExpireMsg1_WPF =
                "Esta es una versión de EVALUACIÓN de TeeChart para WPF.";

            // This is the last assignment in the method. Any entry that appears after it in
            // English.SetTexts but not in this method keeps its English text.
            Texts.ExpireMsg2_WPF =
                "Por favor, pidan la versión COMPLETA a http://www.steema.com/order";
        }
	}
} 
