/*
 * Loads the Spanish text of the game into the shared string holders when Localize is called. The
 * holders are UI, hints, input names, menus, modules, hazards, tutorials, credits, websites,
 * enemies and achievements. The method only assigns: it returns nothing and reads back one value,
 * the DataManagement menu description, which it concatenates into another member, so that is the
 * one place where the order of statements matters. Placeholders such as {0} and bracketed tokens
 * such as [hl] or [core] are stored character for character, and this method neither formats nor
 * expands them. Any holder member this method does not assign keeps whatever value it had before
 * the call.
 */
using UnityEngine;

/// <summary>
/// Script that contains localized strings of the game in Spanish.
/// </summary>
public class SpanishLocalizer : BaseLocalizer {
    /// <summary>
    /// Runs straight through with no branches, loops or early returns, so every call performs the
    /// same assignments with the same literals. Calling it again leaves the directly assigned
    /// members unchanged. Members are written in groups by holder, and the groups are independent
    /// of each other except for the DataManagement description reused further down.
    /// </summary>
    public override void Localize() {
        // Each UIStrings member gets a plain literal. Nothing here is formatted, so braces in
        // these values stay as placeholders for whoever formats them.
        UIStrings.Unknown = "Desconocido";
        // Names spelled the same in Spanish are still assigned, so after this method runs their
        // value does not depend on what an earlier call left in the member.
        UIStrings.Ogmios = "Ogmios";
        UIStrings.Medusa = "Medusa";
        UIStrings.Isis = "Isis";
        UIStrings.Manticore = "Mantícora";
        UIStrings.Jormungandr = "Jormungandr";
        UIStrings.Phoenix = "Fénix";
        UIStrings.HumanoidForm = "Forma humanoide";
        UIStrings.BeastForm = "Forma de bestia";
        // One placeholder for the player. Formatted with string.Format and the argument 2, it
        // gives "Jugador 2".
        UIStrings.Player = "Jugador {0}";
        // Shorter form of Player with the same single placeholder: the argument 2 gives "J2".
        // YouGot, Ride and RevivePlayerDescriptionTitle repeat the "J{0}" pattern in their own
        // literals, so editing this member alone does not change those texts.
        UIStrings.PlayerAbbreviation = "J{0}";
        UIStrings.Stage = "Fase";
        UIStrings.World = "Mundo";
        UIStrings.Worlds = "Mundos";
        UIStrings.Time = "Tiempo";
        UIStrings.Calsatias = "Calsatias";
        UIStrings.Players = "Jugadores";
        UIStrings.Credit = "Créditos";
        UIStrings.Collected = "Obtenido";
        // Two placeholders joined by the Spanish word for "or". The arguments "A" and "B" give "A
        // o B", and swapping them swaps the output, so callers decide the order.
        UIStrings.XOrY = "{0} o {1}";
        // The embedded \n puts "para unirte" on a second line. [startOrEnter] is kept as a literal
        // token; nothing here replaces it.
        UIStrings.PressStart = "Pulsa [startOrEnter]\npara unirte";
        // The question stays on the first line and the single placeholder sits alone on the
        // second. An argument of 9 gives "Continuar?" then "9" below it.
        UIStrings.Continue = "Continuar?\n{0}";
        // Uses the same [startOrEnter] token as PressStart, wrapped in parentheses on one line.
        UIStrings.PressStartToContinue = "(Pulsa [startOrEnter] para Continuar)";
        UIStrings.GameOver = "Fin de Partida";
        UIStrings.ReinforcementWarning = "Alerta";
        // A single placeholder takes whatever value the caller supplies, placed at the end of the
        // sentence.
        UIStrings.ScreenshotSavedTo = "Captura de pantalla guardada en {0}";

        // The placeholder sits right after the letter J, so an argument of 1 yields "J1 Ha
        // Obtenido". This is its own literal, separate from PlayerAbbreviation.
        UIStrings.YouGot = "J{0} Ha Obtenido";
        UIStrings.ExtraHeart = "Corazón Extra";
        UIStrings.NextPrompt = "Siguiente: [accept]";
        UIStrings.ClosePrompt = "Cerrar: [accept]";
        // The objective names below are short enough for one line, except the shield generator
        // entry, which breaks with \n.
        UIStrings.VanquishTheEnemy = "Derrota al Enemigo";
        UIStrings.DestroyAllBuildings = "Destruye los Edificios";
        // The \n splits the objective over two lines, after "Generador".
        UIStrings.DestroyTheShieldGenerator = "Destruye el Generador\nde Escudo";
        UIStrings.InterceptTheConvoy = "Intercepta el Convoy";
        UIStrings.TimeRunningOut = "Se Acaba el Tiempo";
        UIStrings.ConvoyEscaping = "Convoy Escapando";
        UIStrings.ObjectiveCompleted = "Objetivo Completado";
        UIStrings.EnemyVanquished = "Enemigos Derrotados";
        // Two-line message. {0} is followed by "Derrotado" on the first line, and the second line
        // is fixed text, so an argument of "X" gives "X Derrotado" above "Sector Galáctico
        // Conquistado".
        UIStrings.FinalBossVanquished = "{0} Derrotado\nSector Galáctico Conquistado";
        UIStrings.GeneratorDestroyed = "Generador Destruido";
        UIStrings.ConvoyIntercepted = "Convoy Interceptado";
        UIStrings.Failure = "Fracaso";
        UIStrings.ConvoyEscaped = "Convoy Escapado";
        // {0} stands alone on the first line and "Conquistado" on the next, the reverse layout of
        // FinalBossVanquished.
        UIStrings.WorldConquered = "{0}\nConquistado";
        UIStrings.TotalCollectedScrap = "Total Obtenido";
        // FinalTime and Time hold equal text but are separate members, so either can be changed
        // without affecting the other.
        UIStrings.FinalTime = "Tiempo";

        // Hint with the same "J{0}" player pattern after the verb. An argument of 2 gives "Sube
        // J2".
        HintStrings.Ride = "Sube J{0}";
        HintStrings.LowHeat = "Calor bajo";
        HintStrings.Overheat = "Sobrecalentado!";

        // InputStrings stores a _Short and a _Long text for each action. Both members are always
        // assigned, even where the two texts are identical, so neither is left holding a value
        // from before this call.
        InputStrings.Start_Short = "Empezar";
        InputStrings.Start_Long = "Empezar Partida";
        InputStrings.OpenMenu_Short = "Menu";
        InputStrings.OpenMenu_Long = "Abrir Menu";
        InputStrings.Accept_Short = "Aceptar";
        InputStrings.Accept_Long = "Aceptar";
        InputStrings.Cancel_Short = "Cancelar";
        InputStrings.Cancel_Long = "Cancelar";
        InputStrings.Horizontal_Short = "Horizontal";
        InputStrings.Horizontal_Long = "Movimiento Horizontal";
        InputStrings.Vertical_Short = "Vertical";
        InputStrings.Vertical_Long = "Movimiento Vertical";
        InputStrings.Up_Short = "Arriba";
        InputStrings.Up_Long = "Arriba";
        InputStrings.Down_Short = "Abajo";
        InputStrings.Down_Long = "Abajo";
        InputStrings.Left_Short = "Izquierda";
        InputStrings.Left_Long = "Izquierda";
        InputStrings.Right_Short = "Derecha";
        InputStrings.Right_Long = "Derecha";
        InputStrings.Jump_Short = "Salto";
        InputStrings.Jump_Long = "Salto";
        // Melee's short form is still three words, and the long form adds "Ataque" in front.
        InputStrings.Melee_Short = "Cuerpo a Cuerpo";
        InputStrings.Melee_Long = "Ataque Cuerpo a Cuerpo";
        InputStrings.Ranged_Short = "Ataque a Distancia";
        InputStrings.Ranged_Long = "Ataque a Distancia";
        InputStrings.Shapeshift_Short = "Cambiar Forma";
        InputStrings.Shapeshift_Long = "Cambiar Forma";
        InputStrings.Module1_Short = "Módulo Izquierdo";
        InputStrings.Module1_Long = "Módulo Izquierdo";
        InputStrings.Module2_Short = "Módulo Derecho";
        InputStrings.Module2_Long = "Módulo Derecho";
        // The input messages below each use one or two placeholders in a fixed order, and callers
        // must supply arguments in that order.
        InputStrings.ChangeBindingDescription = "Cambiar control asociado a {0}.";
        InputStrings.EnterNewBinding = "Introduce nuevo control para {0}:";
        // Two placeholders. With string.Format and the arguments "A" and "B", the result is "A
        // está asociado ahora a B.", so the first argument is the subject of the sentence.
        InputStrings.IsNowBound = "{0} está asociado ahora a {1}.";
        // Starts with \n, so when this text follows other text it begins on a new line. The
        // [title] and [/title] tokens around the Spanish word for warning are kept as written.
        InputStrings.WarningUnbound = "\n[title]Advertencia[/title]: {0} ya no tiene control asociado.";
        // The fixed first line is shared with CouldNotChangeAlreadyBound. Only the second line
        // differs, and here it carries a single placeholder.
        InputStrings.CouldNotChangeCannotRebind = "No se pudo cambiar el control:\n{0} no se puede reasignar.";
        // Same first line as the entry above, with a second line holding two placeholders. "A" and
        // "B" give "{0} ya está asociado a {1}." filled as "A ya está asociado a B.".
        InputStrings.CouldNotChangeAlreadyBound = "No se pudo cambiar el control:\n{0} ya está asociado a {1}.";

        // MenuNames and MenuDescriptions are both indexed by MenuTypeEnum. Each menu type gets a
        // name and a description in adjacent statements, and writing through the indexer replaces
        // the entry held for that key.
        MenuStrings.MenuNames[MenuTypeEnum.Options] = "Opciones";
        MenuStrings.MenuDescriptions[MenuTypeEnum.Options] = "Cambiar opciones.";
        MenuStrings.MenuNames[MenuTypeEnum.VisualOptions] = "Opciones Visuales";
        MenuStrings.MenuDescriptions[MenuTypeEnum.VisualOptions] = "Cambiar idioma y opciones de efectos visuales.";
        MenuStrings.MenuNames[MenuTypeEnum.PcOptions] = "Opciones de PC";
        MenuStrings.MenuDescriptions[MenuTypeEnum.PcOptions] = "Cambiar modo de pantalla, resolución, etc.";
        MenuStrings.MenuNames[MenuTypeEnum.AudioOptions] = "Opciones de Audio";
        MenuStrings.MenuDescriptions[MenuTypeEnum.AudioOptions] = "Cambiar opciones de música y efectos de sonido.";
        MenuStrings.MenuNames[MenuTypeEnum.Unlocks] = "Desbloquear";
        // The description embeds the [core] token mid-sentence. The name assigned just above is
        // also the menu title quoted literally in UnlocksTutorial.
        MenuStrings.MenuDescriptions[MenuTypeEnum.Unlocks] = "Gasta [core] para desbloquear nuevos módulos, colores de personaje y atajos.";
        MenuStrings.MenuNames[MenuTypeEnum.InputRemap] = "Configurar controles y vibración";
        MenuStrings.MenuDescriptions[MenuTypeEnum.InputRemap] = "Cambiar los controles y ajustar la vibración del mando.";
        // Module and ModuleCodex, further down, both get "Módulos". They are distinct keys, so the
        // two texts can diverge.
        MenuStrings.MenuNames[MenuTypeEnum.Module] = "Módulos";
        MenuStrings.MenuDescriptions[MenuTypeEnum.Module] = "Gestionar módulos de tu Calsatia.";
        MenuStrings.MenuNames[MenuTypeEnum.ReassignInputs] = "Reasignar mandos";
        MenuStrings.MenuDescriptions[MenuTypeEnum.ReassignInputs] = "Cambiar qué mando controla a cada jugador.";
        MenuStrings.MenuNames[MenuTypeEnum.DataManagement] = "Gestión de datos";
        // This exact value is read back later: DataManagementDescription_Disabled is built by
        // concatenating it. If this assignment moved below that one, the disabled text would start
        // with whatever this key held before Localize ran.
        MenuStrings.MenuDescriptions[MenuTypeEnum.DataManagement] = "Reinicia los tutoriales, preferencias o progreso.";
        // The name "Biblioteca" is also typed literally inside IntroTutorial and
        // HazardsTutorial_ReferToCodex. Renaming it here leaves those tutorials quoting the old
        // name.
        MenuStrings.MenuNames[MenuTypeEnum.Codex] = "Biblioteca";
        // The \n breaks the list of contents after "ilustraciones,".
        MenuStrings.MenuDescriptions[MenuTypeEnum.Codex] = "Ver tutoriales, logros, ilustraciones,\nenemigos, módulos, música, etc.";
        MenuStrings.MenuNames[MenuTypeEnum.Achievements] = "Logros";
        MenuStrings.MenuDescriptions[MenuTypeEnum.Achievements] = "Ver todos los logros desbloqueados.";
        MenuStrings.MenuNames[MenuTypeEnum.Artwork] = "Ilustraciones";
        MenuStrings.MenuDescriptions[MenuTypeEnum.Artwork] = "Ver todas las ilustraciones desbloqueadas.";
        // "Tutoriales" also appears literally in IntroTutorial, as the second step of the path it
        // describes.
        MenuStrings.MenuNames[MenuTypeEnum.Tutorials] = "Tutoriales";
        MenuStrings.MenuDescriptions[MenuTypeEnum.Tutorials] = "Volver a leer los tutoriales del juego.";
        MenuStrings.MenuNames[MenuTypeEnum.ModuleCodex] = "Módulos";
        MenuStrings.MenuDescriptions[MenuTypeEnum.ModuleCodex] = "Ver la lista de módulos desbloqueados.";
        MenuStrings.MenuNames[MenuTypeEnum.MusicTest] = "Música";
        MenuStrings.MenuDescriptions[MenuTypeEnum.MusicTest] = "Escuchar la música del juego.";
        MenuStrings.MenuNames[MenuTypeEnum.EnemyCodex] = "Enemigos";
        MenuStrings.MenuDescriptions[MenuTypeEnum.EnemyCodex] = "Ver los enemigos con los que te has enfrentado.";
        MenuStrings.MenuNames[MenuTypeEnum.HazardCodex] = "Condiciones Adversas";
        MenuStrings.MenuDescriptions[MenuTypeEnum.HazardCodex] = "Ver condiciones adversas con las que te has encontrado.";
        MenuStrings.MenuNames[MenuTypeEnum.RunHistory] = "Historial";
        MenuStrings.MenuDescriptions[MenuTypeEnum.RunHistory] = "Ver el historial de tus partidas previas.";

        // Three CRT modes are named here, each keyed by CRTModeEnum.
        MenuStrings.CRTModeNames[CRTModeEnum.Full] = "Líneas";
        MenuStrings.CRTModeNames[CRTModeEnum.BlurOnly] = "Difuminado";
        MenuStrings.CRTModeNames[CRTModeEnum.Off] = "Ninguno";
        // Four world types, each mapped to "Mundo" followed by an adjective.
        MenuStrings.WorldTypeNames[WorldType.Eden] = "Mundo Forestal";
        MenuStrings.WorldTypeNames[WorldType.Ice] = "Mundo Helado";
        MenuStrings.WorldTypeNames[WorldType.Desert] = "Mundo Desértico";
        MenuStrings.WorldTypeNames[WorldType.Lava] = "Mundo Volcánico";

        // Eleven MusicType keys receive track titles. Some are proper names kept as titles rather
        // than descriptions of the music.
        MenuStrings.MusicTypeNames[MusicType.City] = "Ciudad";
        MenuStrings.MusicTypeNames[MusicType.Credits] = "Créditos";
        MenuStrings.MusicTypeNames[MusicType.FinalBoss] = "Wundanius W";
        MenuStrings.MusicTypeNames[MusicType.FinalBossDefeat] = "Game Victory";
        MenuStrings.MusicTypeNames[MusicType.Intro] = "Presentación";
        MenuStrings.MusicTypeNames[MusicType.MidGameBoss] = "Wundarbot Prototipo";
        MenuStrings.MusicTypeNames[MusicType.MiniBoss] = "Encuentro Decisivo";
        MenuStrings.MusicTypeNames[MusicType.Battleship] = "Acorazado";
        // One string covers a single MusicType key and names two places, separated by " / ".
        MenuStrings.MusicTypeNames[MusicType.Spaceship] = "Menú Principal / Nave Espacial";
        MenuStrings.MusicTypeNames[MusicType.Squad] = "Encuentro";
        MenuStrings.MusicTypeNames[MusicType.WorldMap] = "Mapa del Mundo";

        // Yes and No here are separate members from On and Off further down, although On and Off
        // receive the same two words.
        MenuStrings.Yes = "Sí";
        MenuStrings.No = "No";
        MenuStrings.StartGame = "Jugar";
        MenuStrings.StartGameDescription = "Empezar una partida.";
        // ContinueSuspend and Resume both display "Continuar". The descriptions differ, and they
        // are the only way to tell the two options apart.
        MenuStrings.ContinueSuspend = "Continuar";
        MenuStrings.ContinueSuspendDescription = "Continuar la partida suspendida.";
        MenuStrings.ExitGame = "Salir";
        MenuStrings.ExitGameDescription = "Cerrar el juego y salir al escritorio.";
        MenuStrings.ExitGameConfirm = "Seguro que quieres cerrar el juego y salir al escritorio?";
        MenuStrings.NewPlayerConfirmation_Description = "Es la primera vez que juegas a Calsatias?";
        MenuStrings.NewPlayerConfirmation_Yes = "Sí (Reiniciar tutoriales y continuar)";
        MenuStrings.NewPlayerConfirmation_No = "No (Continuar sin reiniciar tutoriales)";
        MenuStrings.StartPlayerOption = "Empezar a jugar";
        // The "1" is part of the text. Changing the credit cost elsewhere does not update this
        // description.
        MenuStrings.StartPlayerDescription = "Gastar 1 crédito para añadir un jugador con este mando.";
        // Two placeholders, then a \n before the instruction. The arguments "2" and "Mando 1" give
        // "El jugador 2 ya está usando Mando 1." followed by the second line.
        MenuStrings.ControllerInUse = "El jugador {0} ya está usando {1}.\nPulsa Start en otro mando.";
        // Both placeholders sit inside a single [hl] pair separated by " / ". "A" and "B" give
        // "[hl]A / B[/hl]".
        MenuStrings.CalsatiaSelectTitle = "[hl]{0} / {1}[/hl]";
        MenuStrings.UnknownDescription = "Sin información";
        // The three Calsatia descriptions each embed the [up] token. They describe climbing or
        // flying per character, and their wording is independent of the ClimbTutorial texts
        // further down.
        MenuStrings.OgmiosDescription = "Escala por los lados de las estructuras, en forma humanoide o de bestia, pulsando [up].";
        MenuStrings.MedusaDescription = "Escala por las superficies de las estructuras, en forma de bestia, pulsando [up].";
        MenuStrings.IsisDescription = "Alterna entre formas para gestionar el calor. Vuela en forma de bestia pulsando [up].";
        // One placeholder for the rank. An argument of 3 gives "Empezar en un mundo de rango 3.".
        MenuStrings.ShortcutDescription = "Empezar en un mundo de rango {0}.";
        MenuStrings.ShortcutDescription_Disabled = "Las coordenadas de este mundo no han sido desbloqueadas aún.";
        MenuStrings.Resume = "Continuar";
        MenuStrings.ResumeDescription = "Continuar la partida.";
        MenuStrings.Controls = "Mostrar controles";
        MenuStrings.ControlsDescription = "Mostrar los controles generales y los específicos del Calsatia.";
        MenuStrings.MainMenuOption = "Menu principal";
        MenuStrings.MainMenuDescription = "Volver al menú principal.";
        MenuStrings.MainMenuConfirmation = "Seguro que deseas volver al menú principal?";
        MenuStrings.LoseProgressWarning = "El progreso de la partida actual se perderá.";
        MenuStrings.SoldOut = "Agotado.";
        // The Seen title has two placeholders, rank then cost, and the Unseen title drops the
        // cost. With string.Format, Seen given 3 and 500 yields "[hl]Coordenadas de Rango 3[/hl]
        // (500[core])". Unseen given the same two arguments ignores the 500, because string.Format
        // ignores unused arguments.
        MenuStrings.UnlockShortcutDescriptionTitle_Seen = "[hl]Coordenadas de Rango {0}[/hl] ({1}[core])";
        MenuStrings.UnlockShortcutDescriptionTitle_Unseen = "[hl]Coordenadas de Rango {0}[/hl]";
        // Seen and Unseen descriptions each take only the rank as {0}.
        MenuStrings.UnlockShortcutDescription_Seen = "Permite empezar las partidas desde un mundo de rango {0}.";
        MenuStrings.UnlockShortcutDescription_Unseen = "Necesitas alcanzar un mundo de rango {0} para desbloquear esto.";
        // Rank is {0} and cost is {1}, the same order as the Seen title. 3 and 500 give
        // "Desbloquear [hl]Coordenadas de Rango 3[/hl] por 500[core]?".
        MenuStrings.UnlockShortcutConfirmation = "Desbloquear [hl]Coordenadas de Rango {0}[/hl] por {1}[core]?";
        // Three placeholders: {0} the colour, {1} the Calsatia, and {2} the [core] cost. Spanish
        // puts the colour before the character name.
        MenuStrings.UnlockCalsatiaColorDescriptionTitle = "[hl]Color {0} para {1}[/hl] ({2}[core])";
        // Only one placeholder. It follows "para", the position the Calsatia holds as {1} in the
        // title above, so this member uses index 0 for the value the title reads at index 1.
        MenuStrings.UnlockCalsatiaColorDescription = "Desbloquea un nuevo color para {0}. Elige color con [up] y [down] durante la selección de Calsatia.";
        // Follows the title's three-placeholder layout: colour {0}, Calsatia {1}, and the [core]
        // cost {2}.
        MenuStrings.UnlockCalsatiaColorConfirmation = "Desbloquear [hl]Color {0} para {1}[/hl] por {2}[core]?)";
        // On and Off reuse the words of Yes and No as separate members.
        MenuStrings.On = "Sí";
        MenuStrings.Off = "No";
        MenuStrings.MusicOption = "Música";
        MenuStrings.MusicDescription = "Activar o desactivar música.";
        MenuStrings.MusicVolumeOption = "Volumen de Música";
        MenuStrings.MusicVolumeDescription = "Ajustar el volumen de la música.";
        MenuStrings.SoundEffectsVolumeOption = "Volumen de Efectos";
        MenuStrings.SoundEffectsVolumeDescription = "Ajustar el volumen de los efectos de sonido.";
        MenuStrings.ScreenShakeOption = "Temblor de Pantalla";
        // The \n breaks the description after "como".
        MenuStrings.ScreenShakeDescription = "Ajustar cuánto vibra la pantalla como\nconsecuencia de explosiones, etc.";
        MenuStrings.WarningColor = "Color de Aviso";
        // Long single-line description. No \n is embedded, so any wrapping is left to whatever
        // displays it.
        MenuStrings.WarningColorDescription = "Cambiar el color para los avisos de ataque, borde de balas enemigas, etc. Útil para personas con daltonismo.";
        MenuStrings.VibrationOption = "Vibración";
        MenuStrings.VibrationDescription = "Ajustar la intensidad de la vibración del mando.";
        MenuStrings.FlashIntensityOption = "Intens. Destellos";
        // Like the warning colour text, a long one-line description with no embedded breaks.
        MenuStrings.FlashIntensityDescription = "Ajustar la intensidad de efectos como destellos, relámpagos, etc. Redúcelo si eres fotosensible.";
        MenuStrings.CRTFilterOption = "Filtro CRT";
        MenuStrings.CRTFilterDescription = "Cambiar el filtro que simula\nuna pantalla antigua CRT.";
        MenuStrings.DamageNumbersOption = "Números de Daño";
        MenuStrings.DamageNumbersDescription = "Mostrar el daño y la curación recibida como números.";
        MenuStrings.LanguageOption = "Idioma";
        // Names this language in Spanish, whatever language the other holders showed before the
        // call.
        MenuStrings.ThisLanguage = "Español";
        MenuStrings.LanguageDescription = "Cambiar el idioma del juego.";
        MenuStrings.FullScreenOption = "Visualización";
        MenuStrings.FullScreenDescription = "Seleccionar modo de visualización en pantalla (ej. ventana o pantalla completa).";
        MenuStrings.ChangeResolutionOption = "Resolución";
        MenuStrings.ChangeResolutionDescription = "Cambiar la resolución a la que se muestra el juego.";
        MenuStrings.VSyncOption = "VSync";
        // The \n splits the VSync description after "monitor".
        MenuStrings.VSyncDescription = "Sincronizar actualización de fotogramas con el monitor\npara evitar movimento en bandas de la pantalla.";
        MenuStrings.FPSCapOption = "Límite de FPS";
        MenuStrings.FPSCapDescription = "Limitar el número máximo de fotogramas por segundo.";
        MenuStrings.Uncapped = "Sin Límite";
        MenuStrings.FPSDisplayOption = "Mostrar FPS";
        MenuStrings.FPSDisplayDescription = "Mostrar el número de fotogramas por segundo.";
        MenuStrings.LongestFrameTimeDisplayOption = "Mostrar t. fotogr.";
        MenuStrings.LongestFrameTimeDisplayDescription = "Mostrar el tiempo máximo transcurrido entre dos fotogramas consecutivos.";
        // The same restriction text, in slightly different wording, is also built into
        // DataManagementDescription_Disabled and written into SeeCreditsDescription_Disabled as
        // separate literals.
        MenuStrings.CanOnlyChangeFromMainMenu = "Sólo se puede cambiar desde el menú principal.";
        MenuStrings.InputDisplayModeOption = "Mostrar Comandos";
        // Two placeholders: {0} on the first line and {1} in parentheses on the second. "A" and
        // "B" give "Mostrar comandos como A" followed by "(B).".
        MenuStrings.InputDisplayModeDescription = "Mostrar comandos como {0}\n({1}).";
        // Six calls, one per InputDisplayModeEnum value, each passing the mode, a capitalised
        // label and a lowercase phrase. A lowercase phrase would read correctly as {0} after
        // "como" in InputDisplayModeDescription.
        LocalizeInputDisplayMode(InputDisplayModeEnum.Actions, "Acciones", "acciones");
        LocalizeInputDisplayMode(InputDisplayModeEnum.Inputs_Autodetect, "Autodetectar", "botones por defecto");
        LocalizeInputDisplayMode(InputDisplayModeEnum.Inputs_Keyboard, "Teclas", "teclas");
        LocalizeInputDisplayMode(InputDisplayModeEnum.Inputs_XBox, "XBox", "botones de XBox");
        LocalizeInputDisplayMode(InputDisplayModeEnum.Inputs_PS4, "PlayStation", "botones de PlayStation");
        LocalizeInputDisplayMode(InputDisplayModeEnum.Inputs_Nintendo, "Switch", "botones de Switch");

        // Six colour names, each a plain single word.
        MenuStrings.White = "Blanco";
        MenuStrings.Red = "Rojo";
        MenuStrings.Orange = "Naranja";
        MenuStrings.Yellow = "Amarillo";
        MenuStrings.Green = "Verde";
        MenuStrings.Blue = "Azul";
        // Concatenates the DataManagement description written earlier with a newline and a
        // restriction sentence. With the value set above, the result is "Reinicia los tutoriales,
        // preferencias o progreso." on one line and "Sólo puede hacerse desde el menu principal."
        // on the next. Because the value is copied at this point, a later change to
        // MenuDescriptions[DataManagement] is not reflected here unless Localize runs again.
        MenuStrings.DataManagementDescription_Disabled = MenuStrings.MenuDescriptions[MenuTypeEnum.DataManagement] + "\nSólo puede hacerse desde el menu principal.";
        MenuStrings.ResetTutorials = "Reiniciar tutoriales";
        MenuStrings.ResetTutorialsDescription = "Reinicia los tutoriales para que vuelvan a aparecer cuando juegues.";
        // Each of the three data actions gets a label, a description and a confirmation. Only
        // DeleteSaveConfirmation adds the [red] token pair.
        MenuStrings.ResetTutorialsConfirmation = "Seguro que quieres reiniciar los tutoriales?";
        MenuStrings.ResetPreferences = "Reiniciar preferencias";
        MenuStrings.ResetPreferencesDescription = "Reiniciar preferencias a sus valores por defecto.";
        MenuStrings.ResetPreferencesConfirmation = "Seguro que quieres reiniciar tus preferencias?";
        MenuStrings.DeleteSave = "Borrar partida";
        MenuStrings.DeleteSaveDescription = "Elimina tu partida guardada, incluyendo todo lo que ha sido desbloqueado. Utilizar con cuidado!";
        // [red] and [/red] wrap only the opening warning word, and the rest of the sentence is
        // left unwrapped.
        MenuStrings.DeleteSaveConfirmation = "[red]AVISO![/red] Seguro que quieres borrar tu partida? Esto no se puede deshacer!";
        // The text holds no placeholder. The word "versión" is simply wrapped in [hl].
        MenuStrings.ShowPatchNotesDescription = "Mostrar notas de actualización de [hl]versión[/hl].";
        // The one placeholder carries the cost, followed by the [scrap] token. 50 gives
        // "[hl]Reparar[/hl] (50[scrap])". "Reparar" is also quoted literally in
        // ShopTutorial_Repair.
        MenuStrings.RepairDescriptionTitle = "[hl]Reparar[/hl] ({0}[scrap])";
        MenuStrings.RepairDescription = "Recupera un corazón.";
        // Player {0} comes first and cost {1} second. 2 and 80 give "[hl]Revivir J2[/hl]
        // (80[scrap])". Both the description and the confirmation below take only the player as
        // {0}.
        MenuStrings.RevivePlayerDescriptionTitle = "[hl]Revivir J{0}[/hl] ({1}[scrap])";
        MenuStrings.RevivePlayerDescription = "Devuelve al jugador {0} a la vida.";
        MenuStrings.RevivePlayerConfirmation = "Revivir al jugador {0}?";
        // Cost as {0} with [scrap]. The description and confirmation have no placeholders.
        MenuStrings.BuyCreditDescriptionTitle = "[hl]Comprar Crédito[/hl] ({0}[scrap])";
        MenuStrings.BuyCreditDescription = "Adquirir otra oportunidad de continuar.";
        MenuStrings.BuyCreditConfirmation = "Comprar un crédito?";
        // "Suspender" is also quoted in ShopTutorial_Suspend. The enabled and disabled
        // descriptions are separate members written side by side.
        MenuStrings.Suspend = "Suspender";
        MenuStrings.SuspendDescription = "Crear un fichero de guardado temporal y salir al menú.";
        MenuStrings.SuspendDescription_Disabled = "Suspende temporalmente la partida. Sólo puede usarse desde la nave.";
        // "Seguir" is quoted literally in ModuleTutorial_Proceed. Changing the label here without
        // editing that tutorial makes the two disagree.
        MenuStrings.Proceed = "Seguir";
        MenuStrings.ReturnToMapDescription = "Volver al mapa.";
        MenuStrings.ProceedToNextWorldDescription = "Continuar al siguiente mundo.";
        MenuStrings.Back = "Atrás";
        MenuStrings.BackDescription = "Volver al menu anterior.";
        // Each of these three menu texts has one placeholder after a colon and a space.
        MenuStrings.DisplayCalsatiaTutorialName = "Calsatia: {0}";
        MenuStrings.DisplayTutorialOption = "Mostrar tutorial: {0}";
        MenuStrings.DisplayCalsatiaTutorialOption = "Mostrar tutorial de Calsatia: {0}";
        // Four display modes, each a distinct fixed label.
        MenuStrings.ExclusiveFullScreen = "Pantalla Completa";
        MenuStrings.FullScreenWindow = "Ventana Completa";
        MenuStrings.MaximizedWindow = "Ventana Maximizada";
        MenuStrings.Windowed = "Ventana";
        // {0} comes before the parenthesised hint. "A" gives "A (presiona [accept] para
        // alternar).".
        MenuStrings.FormTogglePrompt = "{0} (presiona [accept] para alternar).";
        // Play, Stop and Locked are three separate descriptions for a music track. The first two
        // embed [accept].
        MenuStrings.MusicTrackDescription_Play = "Presiona [accept] para reproducir.";
        MenuStrings.MusicTrackDescription_Stop = "Presiona [accept] para detener.";
        MenuStrings.MusicTrackDescription_Locked = "Esta pista de audio aún no se ha reproducido en el juego.";
        MenuStrings.SeeCredits = "Créditos";
        MenuStrings.SeeCreditsDescription = "Ver los créditos del juego.";
        MenuStrings.SeeCreditsDescription_Disabled = "Sólo puede seleccionarse desde el menú principal.";
        // FullArtworkName and PixelArtworkName each have one placeholder inside parentheses.
        MenuStrings.FullArtworkName = "Ilustración completa ({0})";
        MenuStrings.FullArtworkDescription = "Mostrar ilustración a tamaño completo de {0}.";
        // {0} is the number of achievements still needed, and {1} is the Calsatia.
        MenuStrings.FullArtworkDescription_Locked = "Consigue {0} logros más de {1} para desbloquear.";
        MenuStrings.PixelArtworkName = "Arte de píxel ({0})";
        MenuStrings.PixelArtworkDescription = "Mostrar arte de píxel de {0}.";
        // One placeholder, placed after "con".
        MenuStrings.PixelArtworkDescription_Locked = "Completa el juego con {0} para desbloquear.";
        // Both artwork control hints end with the same pair of tokens, [modl][modr], after
        // different labels.
        MenuStrings.ArtworkControls_Zoom = "Zoom: [modl][modr]";
        MenuStrings.ArtworkControls_Palette = "Paleta: [modl][modr]";
        // {0} is how many times the player destroyed this enemy. {1} and {2} are counts of
        // Calsatias and pilots the enemy destroyed.
        MenuStrings.EnemyCodexEntryDescription = "Has destruído {0}.\nHa destruído {1} Calsatias y {2} pilotos.";
        // Has no placeholders, unlike the known-enemy entry above.
        MenuStrings.EnemyCodexEntryDescription_Unknown = "Derrota a este enemigo para saber más.";
        MenuStrings.SortingOrderOption = "Orden";
        // This label consists only of the [scrap] token, with no words around it. The ByTime label
        // is a plain word.
        MenuStrings.SortingOrderOption_ByScrap = "[scrap]";
        MenuStrings.SortingOrderOption_ByTime = "Tiempo";
        MenuStrings.SortingOrderDescription_ByScrap = "Ordenar partidas por [scrap] total obtenido.";
        // The parenthesised clause is plain text and does not filter anything by itself.
        MenuStrings.SortingOrderDescription_ByTime = "Ordenar partidas por tiempo (sólo partidas que completaron todos los mundos).";
        // FilterSelection_Any and FilterByMultiplayerOption_Any hold the same word but are
        // separate members.
        MenuStrings.FilterSelection_Any = "Todos";
        MenuStrings.FilterByCalsatiaOption = "Calsatia";
        // One placeholder after "a". The _Any variant has none.
        MenuStrings.FilterByCalsatiaDescription = "Mostrar partidas en los que sólo se ha usado a {0}.";
        MenuStrings.FilterByCalsatiaDescription_Any = "Mostrar todas las partidas, independientemente de los Calsatias usados.";
        MenuStrings.FilterByMultiplayerOption = "Jugadores";
        MenuStrings.FilterByMultiplayerOption_Any = "Todos";
        MenuStrings.FilterByMultiplayerOption_SinglePlayer = "Un jugador";
        MenuStrings.FilterByMultiplayerOption_Multiplayer = "Multijugador";
        // Each multiplayer filter choice pairs with a description written just below its option
        // label.
        MenuStrings.FilterByMultiplayerDescription_Any = "Mostrar todos los registros, independientemente del número de jugadores.";
        MenuStrings.FilterByMultiplayerDescription_SinglePlayer = "Mostrar registros del modo para un jugador.";
        MenuStrings.FilterByMultiplayerDescription_Multiplayer = "Mostrar registros del modo multijugador.";
        // The \n breaks after "mando", and the single placeholder ends the sentence. 2 gives
        // "...para asignarlo al jugador 2.".
        MenuStrings.ReassignPlayerInputDescription = "Pulsa [hl]Start[/hl] en un mando\npara asignarlo al jugador {0}.";
        // Same text as UIStrings.Player, kept in a separate member.
        MenuStrings.PlayerPlusNumber = "Jugador {0}";
        MenuStrings.ControllerPlusNumber = "Mando {0}";
        MenuStrings.Keyboard = "Teclado";

        // Unlock texts use the [core] token and buy/sell texts use [scrap], each with name {0} and
        // amount {1}. "Impulso" and 300 give "[hl]Impulso[/hl] (300[core])" for unlocking, and the
        // same amount with [scrap] for buying.
        ModuleStrings.UnlockModuleDescriptionTitle = "[hl]{0}[/hl] ({1}[core])";
        ModuleStrings.UnlockModuleConfirmation = "Desbloquear [hl]{0}[/hl] por {1}[core]?";
        ModuleStrings.BuyModuleDescriptionTitle = "[hl]{0}[/hl] ({1}[scrap])";
        ModuleStrings.BuyModuleConfirmation = "Comprar [hl]{0}[/hl] por {1}[scrap]?";
        // The sell area has a fixed title and a generic description, plus specific and
        // confirmation texts with the name as {0} and the price as {1}.
        ModuleStrings.SellModuleDescriptionTitle = "Vender Módulo";
        ModuleStrings.SellModuleDescription = "Suelta un módulo aqui para venderlo.";
        ModuleStrings.SellModuleDescriptionSpecific = "Vender [hl]{0}[/hl] por {1}[scrap].";
        ModuleStrings.SellModuleConfirmation = "Vender [hl]{0}[/hl] por {1}[scrap]?";
        // Active and passive slots each get a title and a description whose {0} follows "forma
        // de".
        ModuleStrings.EmptySlotTitle_PlayerActive = "Ranura Activa";
        ModuleStrings.EmptySlotDescription_PlayerActive = "Suelta un [hl]módulo activo[/hl] aquí para instalarlo en tu forma de [hl]{0}[/hl].";
        ModuleStrings.EmptySlotTitle_PlayerPassive = "Ranura Pasiva";
        ModuleStrings.EmptySlotDescription_PlayerPassive = "Suelta un [hl]módulo pasivo[/hl] aquí para instalarlo en tu forma de [hl]{0}[/hl].";
        ModuleStrings.EmptySlotDescription_Storage = "Suelta aquí un módulo que no uses para compartirlo con los demás jugadores.";
        // Buy, Sell and Storage labels are quoted literally in the shop and module tutorials, so
        // changing them here does not change the tutorial wording.
        ModuleStrings.Buy = "Comprar";
        ModuleStrings.Sell = "Vender";
        ModuleStrings.Storage = "Almacenamiento";
        ModuleStrings.Navigation = "Ir";
        ModuleStrings.SelectActiveModule = "Elige un Modulo Activo";
        ModuleStrings.SelectPassiveModule = "Elige un Módulo Pasivo";
        // Locked and unseen module descriptions are fixed texts with no placeholders.
        ModuleStrings.LockedModuleDescription = "Este módulo todavia esta bloqueado.";
        ModuleStrings.UnseenModuleDescription = "Obten este módulo durante una partida para averiguar mas.";
        // Each LocalizeModule call passes a module, a FormType, a name and a description. Six
        // modules get three calls, FormType.None then Humanoid then Beast, with the None text
        // summarising both forms on two lines. The rest get only a None entry.
        ModuleStrings.LocalizeModule(ModuleEnum.BeamSword, FormType.None, "Espada láser", "Humanoide: Poderoso golpe de espada.\nBestia: Dispara un rayo láser.");
        ModuleStrings.LocalizeModule(ModuleEnum.BeamSword, FormType.Humanoid, "Espada láser", "Devasta enemigos y estructuras con una espada láser.");
        ModuleStrings.LocalizeModule(ModuleEnum.BeamSword, FormType.Beast, "Láser de espada", "Aniquila enemigos con un cañon láser.");
        ModuleStrings.LocalizeModule(ModuleEnum.RocketHammer, FormType.None, "Martillo cohete", "Humanoide: Martillo demoledor.\nBestia: Cohetes buscadores.");
        ModuleStrings.LocalizeModule(ModuleEnum.RocketHammer, FormType.Humanoid, "Martillo Cohete", "Arrasa estructuras y enemigos con un martillo.");
        ModuleStrings.LocalizeModule(ModuleEnum.RocketHammer, FormType.Beast, "Cohetes martillo", "Dispara ocho cohetes buscadores.");
        // The humanoid and beast names swap word order ("Bumerán espada" and "Espada bumerán"),
        // and the None entry shares its name with the beast entry.
        ModuleStrings.LocalizeModule(ModuleEnum.BoomerangBlade, FormType.None, "Espada bumerán", "Humanoide: Ataque bumerán a distancia.\nBestia: Ataque en carga.");
        ModuleStrings.LocalizeModule(ModuleEnum.BoomerangBlade, FormType.Humanoid, "Bumerán espada", "Lanza un bumerán afilado que corta a traves de los enemigos.");
        ModuleStrings.LocalizeModule(ModuleEnum.BoomerangBlade, FormType.Beast, "Espada bumerán", "Impúlsate y rebana a traves de los enemigos con una espada en la boca.");
        // Only a FormType.None entry, so this module has one name and description for both forms.
        ModuleStrings.LocalizeModule(ModuleEnum.ForceField, FormType.None, "Campo de fuerza", "Te vuelve invulnerable y protege de los disparos por un momento.");
        // The None summary here has no "Humanoide:" and "Bestia:" lines, unlike the other five
        // modules that also have per-form entries.
        ModuleStrings.LocalizeModule(ModuleEnum.MindControlField, FormType.None, "Control mental", "Hace que los enemigos luchen por ti durante un tiempo.");
        ModuleStrings.LocalizeModule(ModuleEnum.MindControlField, FormType.Humanoid, "Control mental", "Lanza una granada que obliga a los enemigos a luchar de tu lado.");
        ModuleStrings.LocalizeModule(ModuleEnum.MindControlField, FormType.Beast, "Control mental", "Proyecta un campo que hace a los enemigos luchar de tu lado.");
        ModuleStrings.LocalizeModule(ModuleEnum.PetrifyingBeam, FormType.None, "Rayo petrificador", "Rayo que convierte temporalmente en piedra a los enemigos.");
        ModuleStrings.LocalizeModule(ModuleEnum.Flamethrower, FormType.None, "Lanzallamas", "Incinera enemigos y estructuras con una llamarada.");
        ModuleStrings.LocalizeModule(ModuleEnum.FreezeGun, FormType.None, "Ráfaga de escarcha", "Congela enemigos con un chorro helado.");
        // Three entries. The None summary contrasts both forms on two lines, and each form gets
        // its own name.
        ModuleStrings.LocalizeModule(ModuleEnum.Lightning, FormType.None, "Relámpago", "Humanoide: Electrocuta a tu alrededor.\nBestia: Lanza relámpagos frente a ti.");
        ModuleStrings.LocalizeModule(ModuleEnum.Lightning, FormType.Humanoid, "Bobina relámpago", "Electrocuta enemigos alrededor de ti con una bobina eléctrica.");
        ModuleStrings.LocalizeModule(ModuleEnum.Lightning, FormType.Beast, "Aliento de relámpago", "Electrocuta enemigos enfrente de ti con un aliento eléctrico.");
        ModuleStrings.LocalizeModule(ModuleEnum.GatlingGun, FormType.None, "Arma gatling", "Humanoide: Dispara enfrente de ti.\nBestia: Dispara en arco sobre ti.");
        ModuleStrings.LocalizeModule(ModuleEnum.GatlingGun, FormType.Humanoid, "Arma gatling", "Despliega una ametralladora gatling para aniquilar a los enemigos enfrente de ti.");
        ModuleStrings.LocalizeModule(ModuleEnum.GatlingGun, FormType.Beast, "Gatling en arco", "Despliega una ametralladora gatling que dispara en un arco sobre ti.");
        ModuleStrings.LocalizeModule(ModuleEnum.Dash, FormType.None, "Impulso", "Impúlsate velozmente en cualquier dirección, en el suelo o en el aire.");
        // The "10" in the name and the description is plain text. Changing either does not alter
        // any duration.
        ModuleStrings.LocalizeModule(ModuleEnum.Rewind, FormType.None, "Delta 10", "Rebobina los 10 últimos segundos de tu Calsatia, incluy. corazones y munición.");
        ModuleStrings.LocalizeModule(ModuleEnum.Teleport, FormType.None, "Teleportar", "Transportate instantaneamente en cualquier dirección.");
        ModuleStrings.LocalizeModule(ModuleEnum.ProjectileDetonation, FormType.None, "Detonación remota", "Hace explotar tus proyectiles remotamente.");
        ModuleStrings.LocalizeModule(ModuleEnum.MultiJump, FormType.None, "Salto triple", "Permite saltar dos veces más en el aire.");
        // Embeds the [jmp] token, as WaterTurbines does.
        ModuleStrings.LocalizeModule(ModuleEnum.Hover, FormType.None, "Levitación", "Mantén [jmp] para descender lentamente en el aire.");
        ModuleStrings.LocalizeModule(ModuleEnum.Spread, FormType.None, "Ráfaga", "Dispara ráfagas de tres proyectiles en abanico.");
        ModuleStrings.LocalizeModule(ModuleEnum.HighJump, FormType.None, "Super salto", "Incrementa la altura del salto.");
        ModuleStrings.LocalizeModule(ModuleEnum.Homing, FormType.None, "Buscador", "Tus disparos persiguen a los enemigos.");
        // The two effects are split by \n and prefixed "Mapa:" and "Batalla:" rather than by form.
        ModuleStrings.LocalizeModule(ModuleEnum.SensorScramble, FormType.None, "Disrup. de sensores", "Mapa: Los enemigos no pueden verte.\nBatalla: Los misiles no te persiguen.");
        ModuleStrings.LocalizeModule(ModuleEnum.LongRangeSensors, FormType.None, "Sensores mejorados", "Aumenta tu distancia de visión en el mapa.");
        ModuleStrings.LocalizeModule(ModuleEnum.WaterTurbines, FormType.None, "Propulsor acuático", "Movimiento libre por el agua en mapa y en batalla (manten [jmp]).");
        ModuleStrings.LocalizeModule(ModuleEnum.IncendiaryMelee, FormType.None, "Filo incendiario", "Tus ataques cuerpo a cuerpo hacen arder a enemigos y estructuras.");
        ModuleStrings.LocalizeModule(ModuleEnum.IncendiaryRanged, FormType.None, "Munición incend.", "Tus disparos hacen arder a enemigos y estructuras.");
        ModuleStrings.LocalizeModule(ModuleEnum.PoisonMelee, FormType.None, "Filo ácido", "Tus ataques cuerpo a cuerpo cubren a los enemigos con ácido.");
        ModuleStrings.LocalizeModule(ModuleEnum.PoisonRanged, FormType.None, "Munición ácida", "Tus disparos cubren de ácido a los enemigos.");
        // The nine-second delay in both Doom descriptions is text only.
        ModuleStrings.LocalizeModule(ModuleEnum.DoomMelee, FormType.None, "Filo fatal", "Tus impactos cuerpo a cuerpo causan daño enorme tras 9 segundos.");
        ModuleStrings.LocalizeModule(ModuleEnum.DoomRanged, FormType.None, "Munición fatal", "Tus disparos causan daño enorme 9 segundos después de impactar.");
        ModuleStrings.LocalizeModule(ModuleEnum.ReflectMelee, FormType.None, "Filo reflectante", "Tus ataques cuerpo a cuerpo reflectan los disparos de vuelta a los enemigos.");
        ModuleStrings.LocalizeModule(ModuleEnum.Resonance, FormType.None, "Resonador", "Tus disparos dañan a las estructuras.");
        // Five drone modules, each a single None entry whose name begins with "Drón".
        ModuleStrings.LocalizeModule(ModuleEnum.GunDrone, FormType.None, "Drón Ametralladora", "Drón aéreo autónomo que dispara a los enemigos.");
        ModuleStrings.LocalizeModule(ModuleEnum.FlameDrone, FormType.None, "Drón Lanzallamas", "Drón aéreo autónomo que incinera a los enemigos.");
        ModuleStrings.LocalizeModule(ModuleEnum.FreezeDrone, FormType.None, "Drón Congelador", "Drón aéreo autónomo que congela a los enemigos.");
        ModuleStrings.LocalizeModule(ModuleEnum.PoisonDrone, FormType.None, "Drón Ácido", "Drón aéreo autónomo que proyecta ácido.");
        ModuleStrings.LocalizeModule(ModuleEnum.BeamDrone, FormType.None, "Drón Láser", "Drón aéreo autónomo que proyecta un rayo láser contra los enemigos.");

        // The heading ends with a colon.
        HazardStrings.Hazards = "Condiciones Adversas:";
        // HazardNames and HazardDescriptions are both keyed by the same ten HazardEnum values,
        // None included. Each key is written once in each map.
        HazardStrings.HazardNames[HazardEnum.None] = "Ninguna";
        HazardStrings.HazardNames[HazardEnum.Fog] = "Niebla";
        HazardStrings.HazardNames[HazardEnum.GravityStorm] = "Anomalía Gravitatoria";
        HazardStrings.HazardNames[HazardEnum.IceStorm] = "Tormenta de Hielo";
        HazardStrings.HazardNames[HazardEnum.LightningStorm] = "Tormenta Eléctrica";
        HazardStrings.HazardNames[HazardEnum.Magnetic] = "Campo Magnético";
        HazardStrings.HazardNames[HazardEnum.Quicksand] = "Arenas Movedizas";
        // The ShapeshiftLock key gets the name "Tormenta Iónica". Its description further down
        // states the effect on shapeshifting.
        HazardStrings.HazardNames[HazardEnum.ShapeshiftLock] = "Tormenta Iónica";
        HazardStrings.HazardNames[HazardEnum.Volcanic] = "Actividad Volcánica";
        HazardStrings.HazardNames[HazardEnum.Wormhole] = "Agujero de Gusano";
        // For the None key the description repeats the name word instead of a sentence.
        HazardStrings.HazardDescriptions[HazardEnum.None] = "Ninguna";
        HazardStrings.HazardDescriptions[HazardEnum.Fog] = "Una densa [hl]niebla[/hl] limita tu visibilidad. Si tu piloto es eyectado, los enemigos no podran verlo.";
        HazardStrings.HazardDescriptions[HazardEnum.GravityStorm] = "Una [hl]anomalía gravitatoria[/hl] causa que los enemigos y tú os volvais periodicamente ingrávidos o muy pesados.";
        HazardStrings.HazardDescriptions[HazardEnum.IceStorm] = "Una [hl]tormenta de hielo[/hl] lanza chorros de viento congelante.";
        HazardStrings.HazardDescriptions[HazardEnum.LightningStorm] = "Una [hl]tormenta eléctrica[/hl] descarga rayos periódicamente.";
        HazardStrings.HazardDescriptions[HazardEnum.Magnetic] = "Un [hl]campo magnético[/hl] hace que tú y los enemigos atraigáis o repeláis proyectiles.";
        HazardStrings.HazardDescriptions[HazardEnum.Quicksand] = "Los enemigos y tu os hundis en [hl]arenas movedizas[/hl]. Si os hundís del todo seréis destruídos.";
        HazardStrings.HazardDescriptions[HazardEnum.ShapeshiftLock] = "Una [hl]tormenta iónica[/hl] impide cambiar de forma normalmente, y obliga a cambiar periodicamente.";
        HazardStrings.HazardDescriptions[HazardEnum.Volcanic] = "La [hl]actividad volcánica[/hl] del planeta causa geyseres de lava en la superficie.";
        // The semicolon joins two clauses in one line, with no \n.
        HazardStrings.HazardDescriptions[HazardEnum.Wormhole] = "Un [hl]agujero de gusano[/hl] aparece periódicamente; entrar en contacto con un extremo te teleportará al otro.";
        HazardStrings.UnknownHazardDescription = "Todavía no te has encontrado con esta condición adversa.";
        // Six frequency words, ordered from least to most often.
        HazardStrings.Rarely = "Raramente";
        HazardStrings.Infrequently = "Infrecuente";
        HazardStrings.Occasionally = "Ocasional";
        HazardStrings.Frequently = "Frecuente";
        HazardStrings.VeryFrequently = "Muy Frecuente";
        HazardStrings.Constantly = "Constante";

        // Chained assignment: C# evaluates it right to left, and each assignment yields the value
        // assigned. "Controles" is written to Controls first and then to each of the other seven
        // keys, so all eight entries end up with the same string.
        TutorialStrings.TutorialNames[TutorialType.RightJoyConControls] =
        TutorialStrings.TutorialNames[TutorialType.SwitchControllerProControls] =
        TutorialStrings.TutorialNames[TutorialType.LeftJoyConControls] =
        TutorialStrings.TutorialNames[TutorialType.PS4Controls] =
        TutorialStrings.TutorialNames[TutorialType.DualJoyConControls] =
        TutorialStrings.TutorialNames[TutorialType.XBoxOneControls] =
        TutorialStrings.TutorialNames[TutorialType.GenericGamepadControls] =
        TutorialStrings.TutorialNames[TutorialType.Controls] =
            "Controles";
        // The remaining tutorial names are one assignment per TutorialType key.
        TutorialStrings.TutorialNames[TutorialType.AutoSelectCalsatia] = "Controles del Calsatia";
        TutorialStrings.TutorialNames[TutorialType.BeastForm] = "Forma de Bestia";
        TutorialStrings.TutorialNames[TutorialType.Climb] = "Escalar";
        TutorialStrings.TutorialNames[TutorialType.Eject] = "Eyección";
        TutorialStrings.TutorialNames[TutorialType.UniversalControls] = "Controles Universales";
        TutorialStrings.TutorialNames[TutorialType.Hazards] = "Condiciones Adversas";
        TutorialStrings.TutorialNames[TutorialType.Intro] = "Comienzo";
        TutorialStrings.TutorialNames[TutorialType.AutoSelectInput_EnsureController] = "Controles (Mando)";
        TutorialStrings.TutorialNames[TutorialType.KeyboardControls] = "Controles (Teclado)";
        TutorialStrings.TutorialNames[TutorialType.MapMovement] = "Mapa: Movimiento";
        TutorialStrings.TutorialNames[TutorialType.MapShield] = "Mapa: Escudo Planetary";
        TutorialStrings.TutorialNames[TutorialType.MapBonuses] = "Mapa: Bonus";
        TutorialStrings.TutorialNames[TutorialType.MapEnemies] = "Mapa: Enemigos";
        TutorialStrings.TutorialNames[TutorialType.MapExit] = "Mapa: Conquista";
        TutorialStrings.TutorialNames[TutorialType.Modules] = "Módulos";
        TutorialStrings.TutorialNames[TutorialType.Objectives] = "Objetivos";
        TutorialStrings.TutorialNames[TutorialType.Spaceship] = "Nave";
        TutorialStrings.TutorialNames[TutorialType.Ultimate] = "Ataque Definitivo";
        TutorialStrings.TutorialNames[TutorialType.Unlocks] = "Desbloqueables";
        // Two placeholders, page then total. 2 and 5 give "Página 2/5".
        TutorialStrings.PageCount = "Página {0}/{1}";
        TutorialStrings.UnknownTutorialDescription = "Todavía no has visto este tutorial.";
        // The doubled \n\n breaks split the welcome into three paragraphs. The menu path is
        // written as "[hl]Biblioteca[/hl] [forward] [hl]Tutoriales[/hl]", matching the menu names
        // assigned earlier only as long as both are kept in step.
        TutorialStrings.IntroTutorial = "Bienvenido/a a Calsatias. \n\nPara volver a ver cualquier tutorial que ya hayas visto, como éste mismo, seleciona [hl]Biblioteca[/hl] [forward] [hl]Tutoriales[/hl] desde el menu principal, o el de pausa.\n\nAhora, elige un Calsatia.";
        // Map tutorials are separate members, each one short paragraph that marks key terms with
        // [hl].
        TutorialStrings.MapTutorial_Turns = "El movimiento en el [hl]Mapa del Mundo[/hl] tiene lugar por [hl]turnos[/hl]; los enemigos sólo se mueven cuando lo haces tú.\n\nTen esto siempre en cuenta, y [hl]planifica[/hl] cada movimiento cuidadosamente.";
        TutorialStrings.MapTutorial_Shield = "El [hl]Escudo Planetario[/hl] avanzará cada pocos turnos, empujandote hacia adelante. Si cubre todo el planeta, serás destruido.";
        TutorialStrings.MapTutorial_EasyTerrain = "Te mueves mas rapido por [hl]terreno llano[/hl] y [hl]carreteras[/hl].";
        TutorialStrings.MapTutorial_HardTerrain = "Te mueves mas despacio por [hl]terreno accidentado[/hl] y [hl]agua[/hl].";
        TutorialStrings.MapTutorial_ResistanceBar = "Tu objetivo final es vaciar la [hl]Barra de Resistencia Planetaria[/hl].";
        TutorialStrings.MapTutorial_Cities = "Destruye [hl]Asentamientos Enemigos[/hl] para reducir gran parte de la resistencia planetaria y retrasar el escudo planetario.";
        TutorialStrings.MapTutorial_Minibosses = "Destruye [hl]Unidades Pesadas[/hl] para reducir gran parte de la resistencia planetaria.";
        TutorialStrings.MapTutorial_Squads = "Destruye [hl]Escuadrones Enemigos[/hl] para reducir parte de la resistencia planetaria, o simplemente evítalos.";
        // Ends with a colon, leading into the bonus texts that follow it.
        TutorialStrings.MapBonusesTutorial = "Cuando la resistencia planetaria disminuya por debajo de ciertos umbrales, recibirás ayuda desde la órbita:";
        TutorialStrings.MapTutorial_ExtraHeart = "Entra aquí para recibir un [hl]Contenedor de Corazón[/hl] y reparación completa.";
        TutorialStrings.MapTutorial_FreeActiveModule = "Entra aquí para recibir un [hl]Módulo Activo[/hl] gratis.";
        TutorialStrings.MapTutorial_FreePassiveModule = "Entra aquí para recibir un [hl]Módulo Pasivo[/hl] gratis.";
        // Also ends with a colon. The exit icon name is quoted with single quotes inside the
        // double-quoted literal.
        TutorialStrings.MapExitTutorial = "Cuando la resistencia planetaria disminuya por debajo del umbral marcado con el icono de 'Salida', aterrizará tu [hl]Nave Espacial[/hl]:";
        TutorialStrings.MapExitTutorial_Spaceship = "Embarca en tu nave en cualquier momento para viajar al siguiente planeta. Tu decides si partir inmediatamente, o intentar conseguir el resto de bonus primero.";
        TutorialStrings.HazardsTutorial_NewHazard = "Has encontrado una nueva [hl]condición ambiental adversa[/hl]:";
        TutorialStrings.HazardsTutorial_ReferToCodex = "Puedes ver las condiciones adversas con las que te has encontrado desde la [hl]Biblioteca[/hl].";
        // The \n inside the first sentence and the blank line before the last sentence are fixed
        // in the text.
        TutorialStrings.UltimateTutorial = "Cuando tu barra de [hl]Ataque Definitivo[/hl] este completamente \ncargada, actívalo pulsando [mel] y [rng] al mismo tiempo.\n\nCada [hl]forma[/hl] tiene un Ataque Definitivo diferente.";
        TutorialStrings.ModuleTutorial_ModuleTypes = "Cada forma de tu Calsatia puede equiparse por separado con varios [hl]Módulos[/hl].";
        // The active and passive module texts describe round and square borders in words only.
        TutorialStrings.ModuleTutorial_ActiveModules = "Los [hl]Módulos Activos[/hl] (borde redondo) se activan pulsando [modl] o [modr].";
        TutorialStrings.ModuleTutorial_PassiveModules = "Los [hl]Módulos Pasivos[/hl] (borde cuadrado) proporcionan efectos beneficiosos automáticamente.";
        TutorialStrings.ModuleTutorial_Install = "[hl]Cambia[/hl] tus módulos equipados seleccionandolos con [accept] y soltandolos en otra ranura apropiada.";
        TutorialStrings.ModuleTutorial_Storage = "Puedes [hl]dar[/hl] módulos a otros jugadores poniéndolos en el área común de [hl]Almacenamiento[/hl].";
        // "Seguir" must stay in step with MenuStrings.Proceed for the instruction to match the
        // option shown.
        TutorialStrings.ModuleTutorial_Proceed = "Todos los jugadores deben seleccionar la opción [hl]Seguir[/hl] para que el juego continúe.";
        TutorialStrings.ShopTutorial = "En tu [hl]Nave[/hl] puedes comprar o vender modulos, reparar tu Calsatia, o suspender la partida.";
        // Buy and sell instructions name the shop areas "Comprar" and "Vender", and both use
        // [scrap].
        TutorialStrings.ShopTutorial_Buy = "Selecciona un módulo del area de [hl]Comprar[/hl] para crearlo usando [scrap].";
        TutorialStrings.ShopTutorial_Sell = "Selecciona un módulo y suéltalo sobre el area de [hl]Vender[/hl] para desmantelarlo y recuperar parte de su [scrap].";
        TutorialStrings.ShopTutorial_Repair = "Selecciona [hl]Reparar[/hl] para recuperar un corazón a cambio de [scrap].";
        TutorialStrings.ShopTutorial_Suspend = "Si quieres tomar un descanso, utiliza la opción [hl]Suspender[/hl] para guardar temporalmente y salir.";
        // The \n separates the two sentences. Three control tokens are listed in the second one.
        TutorialStrings.EjectTutorial = "Si tu Calsatia es destruído, se [hl]eyectará[/hl] a su piloto.\nLos pilotos son frágiles, pero pueden defenderse mediante [mel], [rng] y [modr].";
        TutorialStrings.EjectTutorial_Reissue = "Si [hl]sobrevives[/hl] durante diez segundos como piloto, se te enviará un nuevo [hl]Calsatia de repuesto[/hl].";
        TutorialStrings.EjectTutorial_Cooldown = "Tras ser usado, el sistema de eyección necesita [hl]recargarse[/hl] destruyendo enemigos. No pierdas toda la salud antes de que se recarge o morirás!";
        TutorialStrings.ObjectivesTutorial = "En la parte inferior de la pantalla veras una lista de los \nobjetivos que necesitas destruir para seguir adelante.";
        // Shapeshift instruction using the [chn] token.
        TutorialStrings.BeastFormTutorial1 = "[hl]Cambia de forma[/hl] con [chn].";
        TutorialStrings.BeastFormTutorial2 = "En forma de bestia te [hl]mueves más rápido[/hl], y todos tus ataques cambian, incluyendo tu Ataque Definitivo.";
        TutorialStrings.ClimbTutorial = "Cada Calsatia tiene una manera distinta de [hl]alcanzar lugares elevados[/hl].";
        // The three ClimbTutorial texts begin with the [*] token and each cover one character.
        TutorialStrings.ClimbTutorial_Medusa = "[*] Medusa puede [hl]escalar[/hl] por las [hl]superficies[/hl] de edificios en forma de bestia, pulsando cualquier direccion.";
        TutorialStrings.ClimbTutorial_Ogmios = "[*] Ogmios puede [hl]escalar[/hl] por los [hl]lados[/hl] de edificios en cualquier forma, pulsando [up].";
        TutorialStrings.ClimbTutorial_Isis = "[*] Isis puede [hl]volar[/hl] libremente en forma de bestia, pulsando cualquier direccion.";
        // Three variants that differ only in naming the input device.
        TutorialStrings.ControlsTutorial = "Estos son los controles [hl]por defecto[/hl]. Puedes cambiarlos desde el menú principal o el de pausa.";
        TutorialStrings.KeyboardControlsTutorial = "Estos son los controles [hl]por defecto[/hl] con teclado. Puedes cambiarlos desde el menú principal o el de pausa.";
        TutorialStrings.GamepadControlsTutorial = "Estos son los controles [hl]por defecto[/hl] con mando. Puedes cambiarlos desde el menú principal o el de pausa.";
        // Short labels with no tokens or placeholders.
        TutorialStrings.Movement = "Movimiento";
        TutorialStrings.MeleeAttack = "Ataque cuerpo a cuerpo";
        TutorialStrings.RangedAttack = "Ataque a distancia";
        TutorialStrings.Jump = "Salto";
        TutorialStrings.Shapeshift = "Cambiar forma";
        TutorialStrings.LeftModule = "Usar módulo izquierdo";
        TutorialStrings.RightModule = "Usar módulo derecho";
        TutorialStrings.UniversalControlsTutorial = "Todos los Calsatias comparten algunos [hl]controles generales[/hl]:";
        // Four rules separated by \n, each in the form "keys: [hl]name[/hl]", and the last adds a
        // parenthesised requirement.
        TutorialStrings.UniversalCommands = "[down]+[jmp] (sobre plataforma): [hl]Bajar de plataforma[/hl]\n[down]+[jmp] (en el aire): [hl]Ataque en descenso[/hl]\n[forward]+[mel] (en el aire): [hl]Ataque propulsado[/hl]\n[mel]+[rng]: [hl]Ataque Definitivo[/hl] (requiere barra [ultimate] llena)";
        // Two variants that differ only in where the specific controls are found.
        TutorialStrings.CheckCalsatiaControls = "Consulta los [hl]controles específicos[/hl] de tu Calsatia desde el menú de pausa.";
        TutorialStrings.CheckCalsatiaControls_NextPage = "Consulta los [hl]controles específicos[/hl] de tu Calsatia en la siguiente página.";
        // Three bulleted lines, each starting with [*] and split by \n.
        TutorialStrings.OgmiosTutorial = "[*] Pulsa [up] para [hl]escalar[/hl] por los laterales de edificios.\n[*] Es posible escalar tanto en forma humanoide como de bestia.\n[*] Pulsa [rng] en forma humanoide para atrapar enemigos a distancia.";
        // The first line is a [title] pair, and continuation lines start with spaces so the
        // "(también ...)" notes appear indented.
        TutorialStrings.OgmiosControls = "[title]Ogmios (Forma Humanoide)[/title]\n[mel]: [hl]Látigo[/hl] \n   (también con [up], [forward] o [down])\n[rng]: [hl]Captura Látigo[/hl] \n   (también con [up] o [down])";
        TutorialStrings.ClimbingOgmiosControls = "[title]Escalando[/title]\n[mel]: [hl]Puñetazo[/hl]\n[forward]+[mel]: [hl]Látigo[/hl] \n   (también con [up], [down] o [back])\n[rng]: [hl]Captura Látigo[/hl] \n   (también con [up], [down] o [back])";
        // Beast-form controls for the same character follow the humanoid block, and climbing
        // variants have their own members.
        TutorialStrings.ManticoreControls = "[title]Mantícora (Forma de Bestia)[/title]\n[mel]: [hl]Zarpazo[/hl]\n   (también con [forward])\n[rng]: [hl]Lanzar Aguijones[/hl]";
        TutorialStrings.ClimbingManticoreControls = "[title]Escalando[/title]\n[mel]: [hl]Deslizamiento[/hl]\n[rng]: [hl]Lanzar Aguijones[/hl]";
        TutorialStrings.MedusaTutorial = "[*] Pulsa [up] en forma de bestia para [hl]escalar[/hl] por la superficie de edificios.\n[*] Pulsa [rng] en forma humanoide para lanzar flechas.\n[*] La forma de bestia es mas efectiva para demoler estructuras y edificios.";
        // The [rng] line lists five direction tokens separated by commas.
        TutorialStrings.MedusaControls = "[title]Medusa (Forma Humanoide)[/title]\n[mel]: [hl]Pinza Arco[/hl]\n   (también con [up], [forward] o [down])\n[down-forward]+[mel]: [hl]Coletazo[/hl]\n[rng]: [hl]Flecha[/hl] \n   (también con [up],[up-forward],[forward],[down-forward] o [down])";
        TutorialStrings.JormControls = "[title]Jormungandr (Forma de Bestia)[/title]\n[mel]: [hl]Mordisco[/hl]\n   (también con [forward])\n[rng]: [hl]Carga explosiva[/hl]";
        TutorialStrings.ClimbingJormControls = "[title]Escalando[/title]\n[mel]: [hl]Mordisco[/hl] \n   (también con [up],[up-forward],[forward],[down-forward] o [down])\n[rng]: [hl]Carga explosiva[/hl]";
        // Three bullets, each split by \n, describing heat for each form.
        TutorialStrings.IsisTutorial = "[*] Isis requiere un uso equilibrado de sus dos formas. \n[*] La forma de bestia [hl]genera calor[/hl] al atacar. Si excede el máximo, se cambiara a forma humanoide temporalmente.\n[*] La forma humanoide [hl]consume calor[/hl] al atacar. Si se agota, no se podrán usar ataques de energia.";
        // Same layout as the other control blocks: a [title] line, then one action per line.
        TutorialStrings.IsisControls = "[title]Isis (Forma Humanoide)[/title]\n[mel]: [hl]Destello de Cetro[/hl]\n    (también con [up] o [forward])\n[rng]: [hl]Ankh[/hl]\n[up]+[rng]: [hl]Sarcófago[/hl]\n   (también con [down])";
        // Ends with a \n after the last action, so any text appended afterwards starts on a new
        // line.
        TutorialStrings.PhoenixControls = "[title]Fénix (Forma de Bestia)[/title]\n[up]: [hl]Volar[/hl]\n[down]+[mel]: [hl]Captura Garra[/hl]\n[forward]+[mel]: [hl]Impuso Ígneo[/hl]\n[rng]: [hl]Plumas[/hl]\n";
        // Two paragraphs separated by \n\n. "Desbloquear" is typed as literal text that matches
        // the Unlocks menu name.
        TutorialStrings.UnlocksTutorial = "Puedes gastar los [core] obtenidos durante el juego en el menu de [hl]Desbloquear[/hl].\n\nDesbloquea [hl]módulos nuevos[/hl] para que aparezcan durante el juego, [hl]atajos[/hl] para empezar en mundos posteriores, y [hl]colores alternativos[/hl] para tus Calsatias.";

        // Credit section headings are plain labels, one per member.
        CreditsStrings.CreatedBySectionName = "Creado por";
        CreditsStrings.ArtworkSectionName = "Arte Promocional";
        CreditsStrings.MusicSectionName = "Música";
        CreditsStrings.RalvefenLogoSectionName = "Diseño de Logo Ralvefen";
        CreditsStrings.TestingSectionName = "Pruebas y Sugerencias";
        CreditsStrings.SpecialThanksSectionName = "Agradecimientos Especiales";
        CreditsStrings.RatonCredits = "Y Ratón, el Gato mas Adorable del Mundo";

        // string.Format with no arguments returns its format string after parsing, so these names
        // come out as written. A literal brace in any of them would need doubling.
        WebsiteStrings.WebsiteNames[WebsiteEnum.HumbleStore] = string.Format("Humble Store");
        WebsiteStrings.WebsiteNames[WebsiteEnum.Steam] = string.Format("Steam");
        WebsiteStrings.WebsiteNames[WebsiteEnum.Discord] = string.Format("Discord");
        WebsiteStrings.WebsiteNames[WebsiteEnum.Twitter] = string.Format("Twitter");
        // Four website descriptions, one per WebsiteEnum key, with the service name wrapped in
        // [hl].
        WebsiteStrings.WebsiteDescriptions[WebsiteEnum.HumbleStore] = "Visitar la página de [hl]Humble Store[/hl] de Calsatias.";
        WebsiteStrings.WebsiteDescriptions[WebsiteEnum.Steam] = "Visitar la página de [hl]Steam[/hl] de Calsatias.";
        WebsiteStrings.WebsiteDescriptions[WebsiteEnum.Discord] = "Visitar el [hl]Discord[/hl] de Calsatias.";
        WebsiteStrings.WebsiteDescriptions[WebsiteEnum.Twitter] = "Visitar el [hl]Twitter[/hl] de Calsatias.";
        // One placeholder, where the site name is inserted in the question.
        WebsiteStrings.OpenBrowserConfirmation = "Abrir {0} en una ventana de navegador?";

        // Only the Soldier entity receives a full name in this method.
        EnemyStrings.SetFullName(EntityEnum.Soldier, "Soldado Terrestre");

        // Ends with a colon. The achievement title is separate text.
        AchievementStrings.AchievementUnlocked = "Logro Desbloqueado:";
        // Forty LocalizeAchievement calls follow, each passing an AchievementEnum value, a title
        // and a description. The first fifteen come in blocks of five per character.
        LocalizeAchievement(AchievementEnum.Medusa_FinishGame, "La Gorgona", "Termina el juego con Medusa.");
        // Distances and counts in these descriptions, such as 250 pixels, are plain text. Editing
        // them changes only what the player reads.
        LocalizeAchievement(AchievementEnum.Medusa_DestroyBuildingFarAway, "Bip Bip Biiiiip", "Como Medusa, derrumba un edificio desde más de 250 pixeles de distancia.");
        LocalizeAchievement(AchievementEnum.Medusa_DestroyByProjectedArrow, "Daño Colateral", "Como Medusa, destruye un enemigo mediante una flecha que estaba clavada en otro enemigo.");
        LocalizeAchievement(AchievementEnum.Medusa_DestroyByThrownPetrifiedEnemy, "La que Esté Libre de Pecado", "Como Medusa, destruye un enemigo lanzándole otro enemigo petrificado.");
        LocalizeAchievement(AchievementEnum.Medusa_JuggleDriller, "Taladro de Aire", "Como Medusa, manten a un tanque taladro en el aire durante diez segundos sin usar agarres.");
        LocalizeAchievement(AchievementEnum.Ogmios_FinishGame, "El Elocuente", "Termina el juego con Ogmios.");
        LocalizeAchievement(AchievementEnum.Ogmios_DestroyCityWithPunches, "Puño de Acero", "Como Ogmios, completa una fase de ciudad usando únicamente puñetazos.");
        LocalizeAchievement(AchievementEnum.Ogmios_CompleteStageMindControl, "Te Elijo a Ti", "Como Ogmios, completa una fase sin dañar nada directamente.");
        LocalizeAchievement(AchievementEnum.Ogmios_GrabFarAwayEnemy, "Ven Aquí", "Como Ogmios, atrapa a un enemigo que este a más de 170 píxeles de distancia.");
        LocalizeAchievement(AchievementEnum.Ogmios_PoisonEnemies, "Lluvia Ácida", "Como Ogmios, cubre de ácido a cuatro enemigos a la vez.");
        LocalizeAchievement(AchievementEnum.Isis_FinishGame, "La Creadora de Vida", "Termina el juego con Isis.");
        LocalizeAchievement(AchievementEnum.Isis_DestroyClockTowerWithSarcophagus, "Tiempos Inmemoriales", "Como Isis, destruye una torre de reloj usando tu ataque Sarcófago.");
        LocalizeAchievement(AchievementEnum.Isis_DestroyEnemyByFarAwayDrop, "Aire-Superficie", "Como Isis, destruye un enemigo lanzándole otro desde una altura de más de 200 píxeles.");
        LocalizeAchievement(AchievementEnum.Isis_SetBuildingsOnFire, "El Coloso en Llamas", "Como Isis, haz arder siete o más edificios simultaneamente.");
        LocalizeAchievement(AchievementEnum.Isis_DestroyEnemyWithoutLooking, "Justicia Ciega", "Como Isis, usa un ankh para destruir un enemigo sin haberlo mirado en ningún momento.");
        // The general achievements start here and are not tied to a character.
        LocalizeAchievement(AchievementEnum.DestroyBattleship, "Hundir la Flota", "Destruye un Acorazado.");
        LocalizeAchievement(AchievementEnum.DestroySuperTank, "David y el Tanque", "Derrota un Tanque Goliath.");
        LocalizeAchievement(AchievementEnum.DestroyShieldGenerator, "Apaga y Vámonos", "Derrumba un Generador de Escudo.");
        LocalizeAchievement(AchievementEnum.DestroyKnightRobotPrototype, "No Tires los Planos", "Derrota al Wundarbot Prototipo.");
        LocalizeAchievement(AchievementEnum.DestroyKnightRobot, "Esto no es Anime", "Derrota a Wundanius W.");
        LocalizeAchievement(AchievementEnum.UnlockAllModules, "Modulación Perfecta", "Desbloquea todos los módulos.");
        LocalizeAchievement(AchievementEnum.UnlockAllShortcuts, "Como Fumigar Cosechas", "Desbloquea las coordenadas de todos los mundos.");
        LocalizeAchievement(AchievementEnum.UnlockAllRedColors, "Cometa Rojo", "Desbloquea el color rojo de cada Calsatia.");
        LocalizeAchievement(AchievementEnum.UnlockAllCalsatiaColors, "Fashionoids", "Desbloquea todos los colores de todos los Calsatias.");
        LocalizeAchievement(AchievementEnum.OneCreditClear, "Con un Crédito", "Termina el juego empezando desde el primer mundo, con un solo jugador, y sin continuar.");
        LocalizeAchievement(AchievementEnum.DestroyHeliWithTank, "Superficie-Aire", "Destruye un helicóptero lanzandole un tanque.");
        LocalizeAchievement(AchievementEnum.BurnBridge, "Cárgate un Puente o Algo", "Derrumba un puente haciéndolo arder.");
        LocalizeAchievement(AchievementEnum.JumpOnMultipleEnemies, "Mamma Mia", "Salta sobre cuatro enemigos distintos sin pisar el suelo.");
        LocalizeAchievement(AchievementEnum.ParryBullets, "La Mejor Defensa", "Destruye cinco proyectiles enemigos en la misma fase golpeandolos con ataques de melee.");
        LocalizeAchievement(AchievementEnum.DestroyEnemiesFromDifferentForms, "Acción Transformativa", "Destruye dos enemigos usando dos formas distintas de tu Calsatia en un segundo o menos.");
        LocalizeAchievement(AchievementEnum.DestroyByStormLightning, "Johnny 5 Está Vivo", "Destruye un enemigo haciendo que le caiga un rayo durante una tormenta eléctrica.");
        LocalizeAchievement(AchievementEnum.DestroyBySupplyCapsule, "Suministros de Guerra", "Destruye un enemigo haciendo que le caiga encima una cápsula de repuesto de Calsatia.");
        LocalizeAchievement(AchievementEnum.DestroyPreventingTransformation, "Menos de lo que tus Ojos Ven", "Destruye un enemigo transformable antes de que pueda cambiar de forma.");
        // Ten hearts, ten modules and three drones are written into the text, not checked by this
        // method.
        LocalizeAchievement(AchievementEnum.FullHearts, "Con Todo mi Corazón", "Mejora tu salud hasta diez corazones.");
        LocalizeAchievement(AchievementEnum.CompleteStageUsingUltimate, "La Opción Nuclear", "Termina una fase mediante el Ataque Definitivo de tu Calsatia.");
        LocalizeAchievement(AchievementEnum.ModulesOnEverySlot, "Hasta los Dientes", "Empieza una fase con 10 módulos equipados en el mismo Calsatia.");
        LocalizeAchievement(AchievementEnum.ThreeDronesAtOnce, "Formación Delta", "Despliega tres drones desde una de las formas de tu Calsatia.");
        LocalizeAchievement(AchievementEnum.HealByRewinding, "Corregir un Error Simple", "Recupera salud perdida haciendo retroceder el tiempo.");
        // The description names the module and form needed in parentheses, as the next entry does.
        LocalizeAchievement(AchievementEnum.HitThreeEnemiesSwordBeam, "Maestro de Espadas", "Daña a tres enemigos a la vez con Láser de Espada (equipa Espada Laser en forma de bestia).");
        LocalizeAchievement(AchievementEnum.DestroyFighterRobotWithHammerRockets, "Masacre de Micro-Misiles", "Destruye un robot caza usando Misiles Martillo (equipa Martillo Cohete en forma de bestia).");
    }
}
