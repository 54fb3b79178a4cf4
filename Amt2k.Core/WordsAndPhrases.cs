/*
 * Holds the app's user-facing Portuguese text as static readonly strings, grouped by screen area:
 * login, menu and online views, configuration sections, communication, events, network, messages,
 * other parameters, wireless devices and sensor test mode. The values are set once when the class
 * initializes and are read by name from view models, such as MenuViewModel's title and cell
 * labels. Some entries share the same text under different names, and several field names have a
 * doubled t, so references must use the exact field name.
 */
namespace Amt2k.Core
{
    public static class WordsAndPhrases
    {
        /// <summary>
        /// The application's long display name.
        /// </summary>
        public static readonly string AppLongName = "Callazo AMT Mobile";

        /// <summary>
        /// Title of the login screen; the text means authentication.
        /// </summary>
        public static readonly string LoginViewTitle = "Autenticação";


        /// <summary>
        /// Despite the field name, the text means manual, not about.
        /// </summary>
        public static readonly string AboutViewTitle = "Manual";


        /// <summary>
        /// Short dialog titles for error, success and failure outcomes.
        /// </summary>
        public static readonly string Error = "Erro!";

        public static readonly string Success = "Sucesso!";

        public static readonly string Failure = "Falha!";

        /// <summary>
        /// A standard Latin filler paragraph, joined from three literals when the class
        /// initializes.
        /// </summary>
        public static readonly string LoremIpsum =
            "Lorem ipsum dolor sit amet, consectetur adipiscing elit. Quisque et suscipit eros. " +
            "Interdum et malesuada fames ac ante ipsum primis in faucibus. Integer tristique ante in mauris " +
            "efficitur pulvinar. Sed at magna metus.";

        /// <summary>
        /// Login validation messages: an account number is required for IP receiver access, the
        /// address is blank, the password is invalid, or the port is invalid.
        /// </summary>
        public static readonly string RequiredAccountNumber = "Você deve informar o número da conta, para acesso via Receptor IP!";
        public static readonly string InvalidIpNumber = "O Endereço está em branco!";
        public static readonly string InvalidPassword = "A senha é inválida!";
        public static readonly string InvalidPort = "A porta informada não é válida!";
        /// <summary>
        /// Menu titles. MenuViewModel uses MenuViewTitle as its title, MainViewTittle for the
        /// online cell and UpdateViewTittle for the bootloader-mode update cell.
        /// </summary>
        public static readonly string MainViewTittle = "Online";
        public static readonly string UpdateViewTittle = "Atualizar Central";
        public static readonly string MenuViewTitle = "Menu";
        /// <summary>
        /// Titles for two online views: zones, problems and calendars, then PGM and status.
        /// </summary>
        public static readonly string FirstViewTittle = "Zonas, problemas, calendários";
        public static readonly string SecondViewTittle = "PGM/Status";
        /// <summary>
        /// Authentication failure and progress text, then the LAN search messages; ErrorSearchLan
        /// says the device is not connected to a WiFi network.
        /// </summary>
        public static readonly string ErrorAuthentication = "Ocorreu uma falha no processo de autenticação, verifique suas informações e tente novamente!";
        public static readonly string Authenticating = "Autenticando!";
        public static readonly string SearchingCentralsLan = "Buscando Centrais...";
        public static readonly string ErrorSearchLan = "Dispositivo não está conectado a uma rede WiFi!";

        /// <summary>
        /// Titles for the online status views: zone state, display mode, problems, time and date
        /// setting, power supply, firmware, system status, and PGM outputs and siren.
        /// </summary>
        public static readonly string AreaView = "Estado da zonas";
        public static readonly string DisplayModeView = "Modo de exibição";
        public static readonly string ProblemView = "Problemas";
        public static readonly string DateView = "Ajuste de horário/data";
        public static readonly string PowerView = "Alimentação";
        public static readonly string FirmwareView = "Firmware";
        public static readonly string SystemStatusView = "Status do sistema";
        public static readonly string PgmStatusView = "Saídas PGM e sirene";

        //Config
        public static readonly string ConfigGeneralViewModelTitle = "Configurações gerais";
        /// <summary>
        /// Configuration section titles. GeralViewModelTitle and GeneralViewTitle hold the same
        /// text, as do ZonesViewTitle and ZonasView below.
        /// </summary>
        public static readonly string ConfigurationViewModelTitle = "Conta";
        public static readonly string GeralViewModelTitle = "Geral";
        public static readonly string ZonesViewTitle = "Zonas";
        public static readonly string PasswordView = "Senhas";
        public static readonly string CommunicationViewTitle = "Comunicação";
        public static readonly string PgmView = "PGM";
        /// <summary>
        /// A footnote about users with audible and silent panic permission; the literal has two
        /// spaces between the two panic types.
        /// </summary>
        public static readonly string AlertPanic24NET = "* Nota: Usuário com permissão de Pânico Audível  Pânico Silencioso.";
        public static readonly string EventCodesView = "Códigos de eventos";

        /// <summary>
        /// Titles for configuration areas: IP monitoring, Ethernet, Ethernet and WiFi, GPRS,
        /// scheduled arming and disarming, messages, wireless devices, events, other parameters,
        /// comments and PGMs. MenuViewModel labels its events cell with EventsView.
        /// </summary>
        public static readonly string MonitoringIp = "Monitoramento IP";
        public static readonly string EthernetView = "Ethernet";
        public static readonly string EthernetWifiView = "Ethernet/Wifi";
        public static readonly string GprsView = "GPRS";
        public static readonly string ActAlarmView = "Ativação/Desativação programada";
        public static readonly string MessagesView = "Mensagens";
        public static readonly string WirelessDevicesView = "Dispositivos sem fio";
        public static readonly string EventsView = "Eventos";
        public static readonly string ParamsView = "Outros parâmetros";
        public static readonly string CommentsView = "Comentários";
        public static readonly string PgmsViewTitle = "PGM's";

        /// <summary>
        /// ZonasView is internal, so only this assembly can see it, unlike the public entries
        /// around it.
        /// </summary>
        internal static readonly string ZonasView = "Zonas";
        public static readonly string GeneralViewTitle = "Geral";
        /// <summary>
        /// Checkbox labels, marked by the CBox suffix, for general options: partitioning, one-key
        /// arming, siren beep on arm and disarm, and arming with open zones.
        /// </summary>
        public static readonly string PartitioningCBox = "Particionamento";
        public static readonly string OneKeyActivationCBox = "Ativação por uma tecla";
        public static readonly string AlarmBipInArmDisarmCBox = "Bip da sirene no arme e desarme";
        public static readonly string OpenZonesActivationCBox = "Ativação com zonas abertas";

        /// <summary>
        /// More option labels: six-digit passwords, remote control clearing memory, and problem
        /// indication through the siren.
        /// </summary>
        public static readonly string SixDigitsPasswordCBox = "Senha com 6 digitos";
        public static readonly string RemoteControlEraseMemoryCBox = "Controle remoto limpa memória";
        public static readonly string ProblemIndicationAlarmBuzzerText = "Indicação de problemas pela sirene";
        /// <summary>
        /// The lock options title and its checkbox labels: reset, remote control, keyboard after a
        /// wrong password, phone access, resending problems on arming, low-battery detection, clock
        /// display, battery protection and message display.
        /// </summary>
        public static readonly string BlocksViewTitle = "Bloqueios";
        public static readonly string ResetCBox = "Bloqueio de reset";
        public static readonly string RemoteControlCBox = "Bloqueio de controle remoto";
        public static readonly string KeyboardCBox = "Bloqueio do teclado se senha errada";
        public static readonly string TelAcessCBox = "Bloqueia acesso via telefone";
        public static readonly string ProblemSendAtActivationCBox = "Bloqueia reenvio de problemas na ativação";
        public static readonly string BatteryLevelCBox = "Bloqueio detecção de bateria baixa SF";
        public static readonly string ExibitionClockCBox = "Bloqueia exibição do relógio";
        public static readonly string BatteryProtectionCBox = "Bloqueia proteção da bateria";
        public static readonly string MessageExibitionCBox = "Bloqueia exibição de mensagem";

        /// <summary>
        /// Keyboard function labels. Each panic type is tied to a key (0 silent, 2 audible, 5
        /// medical, 8 fire), Enter sends a maintenance request, and the last entry keeps the LCD
        /// backlight on.
        /// </summary>
        public static readonly string KeyboardFunctionViewTitle = "Funções do teclado";
        public static readonly string PanicSilenceCBox = "Pânico silencioso pela tecla 0";
        public static readonly string PanicAudibleCBox = "Pânico audível pela tecla 2";
        public static readonly string PanicMedicCBox = "Pânico médico pela tecla 5";
        public static readonly string PanicFireAlarmCBox = "Pânico de incêndio pela tecla 8";
        public static readonly string RequestMaintenceCBox = "Pedido de manutenção pela tecla Enter";
        public static readonly string LcdLightAlwaysOnCBox = "Iluminação do display LCD sempre ligada";

        /// <summary>
        /// Labels for failures that trigger the alarm, starting with an option that turns off
        /// triggering by failures entirely.
        /// </summary>
        public static readonly string FailureViewTitle = "Falhas que geram disparos";
        public static readonly string NoFireFailureCBox = "Não gerar disparos por falhas";
        public static readonly string OutOverAuCBox = "Sobrecarga na saída auxiliar";
        public static readonly string DeviceProblemCBox = "Problema em dispositivo do barramento";
        public static readonly string AlarmProblemCBox = "Problema de sirene";
        public static readonly string LineTelProblemCBox = "Corte da linha telefônica";
        public static readonly string SabotageSensorProblemCBox = "Sabotagem na fiação dos sensores";

        /// <summary>
        /// Title for the push events section.
        /// </summary>
        public static readonly string EventsPushViewTitle = "Eventos Push";

        /// <summary>
        /// Wireless and wired device categories and detection labels: sensors, remote controls, RF
        /// channel, keypads, sirens, siren short circuit, phone line cut and siren cut.
        /// </summary>
        public static readonly string SensorsViewTitle = "Sensores";
        public static readonly string ControlsViewTitle = "Controles";
        public static readonly string RfChanel = "Canal RF";
        public static readonly string KeypadViewTitle = "Teclados";
        public static readonly string SirenViewTitle = "Sirenes";
        public static readonly string SensorAlarmShortCutCBox = "Sensor de curto-circuito da sirene";
        public static readonly string SensorTelCutCBox = "Detecção de corte de linha telefonica";
        public static readonly string SensorAlarmSabotageCBox = "Sensor de corte de sirene";

        /// <summary>
        /// ZoneInternal and PasswordInternal end with a number sign. The next three entries are
        /// progress messages for loading, discarding changes and waiting.
        /// </summary>
        public static readonly string ZoneInternal = "Zona #";
        public static readonly string Initializing = "Carregando...";
        public static readonly string Reset = "Descartando alterações...";
        public static readonly string Wait = "Aguarde!";
        public static readonly string PasswordInternal = "Senha #";
        
        //Comm3
        public static readonly string CommViewTitle = "Comunicação";
        /// <summary>
        /// Communication section titles: phones, remote access, smartphone, monitoring accounts,
        /// periodic test, general settings, report mode and the two monitoring protocols. The
        /// CommViewTitle above matches CommunicationViewTitle.
        /// </summary>
        public static readonly string CommTelephonesViewTitle = "Telefones";
        public static readonly string CommRemoteAccessViewTitle = "Acesso remoto";
        public static readonly string CommSmartphoneViewTitle = "Smartphone";
        public static readonly string CommMonitoredAccountViewTitle = "Contas de monitoramento";
        public static readonly string CommPeriodicTestViewTitle = "Teste periódico";
        public static readonly string CommGeneralViewTitle = "Configurações gerais";
        public static readonly string CommReportModeViewTitle = "Modo de reportagem";
        public static readonly string CommProtocol1ViewTitle = "Protocolo monitoramento #1";
        public static readonly string CommProtocol2ViewTitle = "Protocolo monitoramento #2";
        //Events
        public static readonly string PgmViewTitle = "PGM";
        /// <summary>
        /// Event code titles: user arming and disarming, zone restore and trigger, tamper or short
        /// closing and opening, keyboard and receiver problems, zone bypass and other events.
        /// </summary>
        public static readonly string ActivationUserViewTitle = "Ativação pelo usuário";
        public static readonly string DeactivationUserViewTitle = "Desativação pelo usuário";
        public static readonly string RestorationViewTitle = "Restauração zona";
        public static readonly string TriggeredViewTitle = "Disparo zona";
        public static readonly string ClosedTamperViewTitle = "Fechamento tamper/curto zona";
        public static readonly string OpenTamperViewTitle = "Abertura tamper/curto zona";
        public static readonly string ClosedProblemTamperViewTitle = "Fechamento problema ou tamper teclado";
        public static readonly string ClosedProblemReceptorViewTitle = "Fechamento problema receptor";
        public static readonly string OpenProblemTamperViewTitle = "Abertura problema ou tamper teclado";
        public static readonly string OpenProblemReceptorViewTitle = "Abertura problema receptor";
        public static readonly string ByZoneViewTitle = "Bypass zona";
        public static readonly string OthersProblemsViewTitle = "Outros Eventos";
        //IP
        public static readonly string ServerIp1ViewTitle = "Servidor 1";
        /// <summary>
        /// Title for the second IP server; the first server's title sits just above it.
        /// </summary>
        public static readonly string ServerIp2ViewTitle = "Servidor 2";
        //ethernet
        public static readonly string CommPriorityViewTitle = "Prioridade na comunicação";
        /// <summary>
        /// Ethernet section titles: report mode, Ethernet, IP configuration and link test.
        /// TestLinkViewTitle here and LinkTestViewTitle below hold the same text.
        /// </summary>
        public static readonly string ReportModeViewTitle = "Modo de reportagem";
        public static readonly string EthernetViewTitle = "Ethernet";
        public static readonly string IpConfigViewTitle = "Configuração IP";
        public static readonly string TestLinkViewTitle = "Teste de link";
        //Ethernet e wifi
        public static readonly string SimCard1ViewTitle = "Cartão SIM 1";
        /// <summary>
        /// The second SIM card, DNS servers and link test titles, grouped under the Ethernet and
        /// WiFi heading with the first SIM card entry.
        /// </summary>
        public static readonly string SimCard2ViewTitle = "Cartão SIM 2";
        public static readonly string DnsServerViewTitle = "Servidores DNS";
        public static readonly string LinkTestViewTitle = "Teste de link";
        //GPRS
        public static readonly string ReconnectionViewTitle = "Tempo entre reconexões";
        //Messages
        public static readonly string SmsViewTitle = "SMS";
        /// <summary>
        /// SMS section labels: the phone numbers that receive SMS and the enabled SMS events.
        /// </summary>
        public static readonly string TelephonesViewTitle = "Telefone(s) para SMS";
        public static readonly string SmsEventsViewTitle = "Eventos SMS habilitados";
        //Others
        public static readonly string AutoActivationViewTitle = "Auto-ativação";
        /// <summary>
        /// Other-parameters titles: timing, sensor wiring, date and time settings, current
        /// selection for the auxiliary siren output, and enabled opening and closing events.
        /// </summary>
        public static readonly string TimingViewTitle = "Temporizações";
        public static readonly string ActivateSensorsViewTitle = "Ligação dos sensores";
        public static readonly string DataSetViewTitle = "Configurações de data/hora";
        public static readonly string CurrentSetViewTitle = "Seleção da corrente de saída da sirene auxiliar";
        public static readonly string EventsOpeningViewTitle = "Eventos habilitados (abertura)";
        public static readonly string EventsClosingViewTitle = "Eventos habilitados (fechamento)";

        //wirelessDeavice
        public static readonly string SavingMessage = "Gravando alterações...";
        /// <summary>
        /// SavingTitle has the same text as Wait. MenuViewModel's Refresh shows the same text as
        /// ReconnectingMessage but as its own literal, so changing this field does not change that
        /// dialog.
        /// </summary>
        public static readonly string SavingTitle = "Aguarde!";
        public static readonly string ReconnectingMessage = "Reconectando!\nAguarde...";
        /// <summary>
        /// The prompt asking the user to trigger the wireless device being added.
        /// </summary>
        public static readonly string AddWirelessDevice = "Acione o dispositivo sem fio";

        /// <summary>
        /// Sensor test mode texts: the device list title, the test mode title, an enable success
        /// message that asks the user to wait up to 2 minutes for every sensor to switch over, and
        /// a disable success message.
        /// </summary>
        public static readonly string DevicesAmt8000 = "Dispositivos";
        public static readonly string ModeTestSensorAmt8000 = "Modo Teste Sensores";
        public static readonly string ModeTestEnableSucess = "Modo teste dos sensores habilitado com Sucesso! \n Aguarde até 2 minutos para que todos os sensores ative o modo teste.";
        public static readonly string ModeTestDisableSucess = "Modo teste dos sensores desabilitado com Sucesso!";

        /// <summary>
        /// The error shown when sensor test mode can't be turned on; its wording covers only
        /// enabling.
        /// </summary>
        public static readonly string ModeTestError = "Erro ao habilitar o modo teste dos sensores!";
    }

}
