/*
 * Maps ItemKeys values to fixed Portuguese display captions through one extension method that
 * holds no state and calls nothing else. The method starts from string.Empty, lets a single switch
 * section overwrite it with the literal for the matching key, and returns that value once after
 * the switch. A key with no section gives the empty string rather than an error. Many keys share a
 * caption and thirty-two listed keys return "" on purpose, so the text cannot be turned back into
 * a key. Units, parenthesised numbers, colons and trailing spaces are part of the literals and
 * come back unchanged.
 */
namespace Amt2k.Protocol.Models
{
    /// <summary>
    /// Static holder for the extension; it declares no fields, so concurrent calls share nothing
    /// and each result depends only on the argument.
    /// </summary>
    public static class ItemKeysExtensions
    {
        /// <summary>
        /// Called as key.GiveMeTheName(). ItemKeys is an enum, so the argument is a value type and
        /// can never be null, which is why there is no guard. The caption is found only by matching
        /// the key against the case labels. Nothing is read from resources, culture settings or the
        /// device, so the same key gives the same text on any thread and under any current culture.
        /// Example: ItemKeys.TIMING_EXITTIME7 matches its section and returns "Tempo saída 7
        /// (segundos)".
        /// </summary>
        public static string GiveMeTheName(this ItemKeys key)
        {
            // This starting value is also the fallback, because the switch has no default section.
            // A key with no case here keeps this empty string, and the caller receives it without
            // an exception. That includes an integer cast to ItemKeys that matches no member. C#
            // gives no warning when a switch statement leaves enum members out, so a new ItemKeys
            // member silently yields "" until a case is added. Changing this initial value changes
            // the result for every unlisted key and for none of the listed ones.
            string result = string.Empty;

            // Each section assigns one literal and then breaks. C# forbids falling from one
            // non-empty section into the next, so every matched key lands on exactly one literal.
            // The compiler also rejects two case labels with the same constant value. If two
            // ItemKeys members ever shared an underlying number, listing both here would stop the
            // build. The order of sections has no effect on the result; they are grouped by key
            // prefix only to make reading easier.
            switch (key)
            {
                // Assigning "" here gives the same value the initial assignment already holds, so
                // removing this section would not change the output; it only marks the key as
                // handled. The same holds for every later section that assigns "".
                case ItemKeys.DEFAULT:
                    result = "";
                    break;
                // Account keys form two parallel families: the letters A to D, then the numbers 1
                // to 16, twenty keys in all. Both families build the caption the same way, the
                // word Conta followed by the suffix of the key name. For example,
                // ACCOUNTS_ACCOUNTC gives "Conta C" and ACCOUNTS_ACCOUNT12 gives "Conta 12".
                case ItemKeys.ACCOUNTS_ACCOUNTA:
                    result = "Conta A";
                    break;
                case ItemKeys.ACCOUNTS_ACCOUNTB:
                    result = "Conta B";
                    break;
                case ItemKeys.ACCOUNTS_ACCOUNTC:
                    result = "Conta C";
                    break;
                case ItemKeys.ACCOUNTS_ACCOUNTD:
                    result = "Conta D";
                    break;
                // The numbered account range handled here starts at 1 and ends at 16; no section
                // carries an index of 0, so a key with that index would fall back to the empty
                // string.
                case ItemKeys.ACCOUNTS_ACCOUNT1:
                    result = "Conta 1";
                    break;
                case ItemKeys.ACCOUNTS_ACCOUNT2:
                    result = "Conta 2";
                    break;
                case ItemKeys.ACCOUNTS_ACCOUNT3:
                    result = "Conta 3";
                    break;
                case ItemKeys.ACCOUNTS_ACCOUNT4:
                    result = "Conta 4";
                    break;
                case ItemKeys.ACCOUNTS_ACCOUNT5:
                    result = "Conta 5";
                    break;
                case ItemKeys.ACCOUNTS_ACCOUNT6:
                    result = "Conta 6";
                    break;
                case ItemKeys.ACCOUNTS_ACCOUNT7:
                    result = "Conta 7";
                    break;
                case ItemKeys.ACCOUNTS_ACCOUNT8:
                    result = "Conta 8";
                    break;
                case ItemKeys.ACCOUNTS_ACCOUNT9:
                    result = "Conta 9";
                    break;
                case ItemKeys.ACCOUNTS_ACCOUNT10:
                    result = "Conta 10";
                    break;
                case ItemKeys.ACCOUNTS_ACCOUNT11:
                    result = "Conta 11";
                    break;
                case ItemKeys.ACCOUNTS_ACCOUNT12:
                    result = "Conta 12";
                    break;
                case ItemKeys.ACCOUNTS_ACCOUNT13:
                    result = "Conta 13";
                    break;
                case ItemKeys.ACCOUNTS_ACCOUNT14:
                    result = "Conta 14";
                    break;
                case ItemKeys.ACCOUNTS_ACCOUNT15:
                    result = "Conta 15";
                    break;
                case ItemKeys.ACCOUNTS_ACCOUNT16:
                    result = "Conta 16";
                    break;
                // Auto-activation settings split the time into separate hour and minute keys and
                // carry one flag per partition, A to D. The inactivity caption states its unit,
                // minutes, inside the literal. The unit a user reads therefore comes from this
                // text and not from any value passed alongside it.
                case ItemKeys.AUTOACTIVATION_HOUR:
                    // The captions include accented Portuguese characters such as á, ç, ã and ó.
                    // Saving this file in an encoding that cannot hold them changes the text that
                    // every caller receives.
                    result = "Horário de auto-ativação";
                    break;
                case ItemKeys.AUTOACTIVATION_MINUTES:
                    result = "Minutos de auto-ativação";
                    break;
                case ItemKeys.AUTOACTIVATION_INATIVITYTIME:
                    result = "Tempo de inatividade (minutos)";
                    break;
                case ItemKeys.AUTOACTIVATION_AUTOACTIVATIONPARTITIONA:
                    result = "Auto-ativação na partição A";
                    break;
                case ItemKeys.AUTOACTIVATION_AUTOACTIVATIONPARTITIONB:
                    result = "Auto-ativação na partição B";
                    break;
                case ItemKeys.AUTOACTIVATION_AUTOACTIVATIONPARTITIONC:
                    result = "Auto-ativação na partição C";
                    break;
                case ItemKeys.AUTOACTIVATION_AUTOACTIVATIONPARTITIOND:
                    result = "Auto-ativação na partição D";
                    break;
                // Blockade captions are returned unchanged, including the trailing abbreviation SF
                // in the low-battery and easy-add captions; that abbreviation is part of the
                // literal and is not expanded anywhere in this method.
                case ItemKeys.BLOCKADE_RESETBLOCKADE:
                    result = "Bloqueio de reset";
                    break;
                case ItemKeys.BLOCKADE_REMOTECONTROLBLOCKADE:
                    result = "Bloqueio de controle remoto";
                    break;
                case ItemKeys.BLOCKADE_KEYBOARDBLOCKADEIFPASSWORDINCORRECT:
                    result = "Bloqueio do teclado se senha errada";
                    break;
                case ItemKeys.BLOCKADE_BLOCKSPHONEACCESS:
                    result = "Bloqueia acesso via telefone";
                    break;
                case ItemKeys.BLOCKADE_BLOCKSACTIVATIONPROBLEMRESEND:
                    result = "Bloqueia reenvio de problemas na ativação";
                    break;
                case ItemKeys.BLOCKADE_BLOCKSLOWBATTERYDETECTION:
                    result = "Bloqueia detecção de bateria baixa SF";
                    break;
                case ItemKeys.BLOCKADE_BLOCKSCLOCKEXHIBITION:
                    result = "Bloqueia exibição do relógio";
                    break;
                case ItemKeys.BLOCKADE_BLOCKSBATTERYPROTECTION:
                    result = "Bloqueia proteção da bateria";
                    break;
                case ItemKeys.BLOCKADE_BLOCKSMESSAGEEXHIBITION:
                    result = "Bloqueia exibição de mensagem";
                    break;
                case ItemKeys.BLOCKADE_BLOCK_SEND_PARTITION_ZERO:
                    result = "Bloqueia envio da partição 0";
                    break;
                case ItemKeys.BLOCKADE_BLOCK_EASY_ADD_WIRELLES_DEVICE:
                    result = "Bloqueio de cadastro fácil de dispositivo SF";
                    break;
                // Each closing-event caption embeds a four-digit number in parentheses, then a
                // space, a hyphen and a space, then the description. For example,
                // CLOSINGEVENTS_ACTIVATIONBYUSER gives "(3401) - Ativação pelo usuário". Anything
                // that splits the number from the description depends on that exact layout. Every
                // number in this closing group begins with the digit 3.
                case ItemKeys.CLOSINGEVENTS_ACTIVATIONBYUSER:
                    result = "(3401) - Ativação pelo usuário";
                    break;
                case ItemKeys.CLOSINGEVENTS_PARTIALACTIVATION:
                    result = "(3456) - Ativação parcial";
                    break;
                case ItemKeys.CLOSINGEVENTS_RESTOREZONEWARNING:
                    result = "(3130) - Restauração disparo de zona";
                    break;
                case ItemKeys.CLOSINGEVENTS_RESTOREZONEWARNING24H:
                    result = "(3133) - Restauração disparo de zona 24h";
                    break;
                // The number 3146 appears twice in this group: here with a description, and in the
                // CLOSINGEVENTS_NA3146 section, which returns "(3146) - N/A". The parenthesised
                // number alone therefore does not single out one key; the description or the key
                // itself must be used.
                case ItemKeys.CLOSINGEVENTS_RESTORESILENTWARNING:
                    result = "(3146) - Restauração disparo silencioso";
                    break;
                case ItemKeys.CLOSINGEVENTS_RESTOREPERIMETERWARNING:
                    result = "(3131) - Restauração disparo perimetral";
                    break;
                case ItemKeys.CLOSINGEVENTS_RESTORESENSORWIRINGCUT:
                    result = "(3371) - Restauração corte da fiação dos sensores";
                    break;
                case ItemKeys.CLOSINGEVENTS_RESTORESENSORWIRINGSHORTCIRCUIT:
                    result = "(3372) - Restauração curto-circuito na fiação dos sensores";
                    break;
                case ItemKeys.CLOSINGEVENTS_RESTORESENSORTAMPER:
                    result = "(3383) - Restauração tamper do sensor";
                    break;
                case ItemKeys.CLOSINGEVENTS_RESTORERECEIVERORKEYBOARDPROBLEM:
                    result = "(3333) - Restauração problema em teclado ou receptor";
                    break;
                case ItemKeys.CLOSINGEVENTS_RESTOREKEYBOARDTAMPER:
                    result = "(3145) - Restauração tamper do teclado";
                    break;
                // Each NA key carries its number in the member name, and the literal repeats the
                // same digits followed by N/A. Examples: CLOSINGEVENTS_NA3570 returns "(3570) -
                // N/A" and CLOSINGEVENTS_NA3100 returns "(3100) - N/A". Renaming one without the
                // other breaks that match, and nothing checks it.
                case ItemKeys.CLOSINGEVENTS_NA3570:
                    result = "(3570) - N/A";
                    break;
                case ItemKeys.CLOSINGEVENTS_NA3573:
                    result = "(3573) - N/A";
                    break;
                case ItemKeys.CLOSINGEVENTS_NA3100:
                    result = "(3100) - N/A";
                    break;
                case ItemKeys.CLOSINGEVENTS_NA3146:
                    result = "(3146) - N/A";
                    break;
                // Power, battery, auxiliary output, siren and phone-line restore captions use
                // numbers in the 33xx range. Each pairs with an opening-event caption further down
                // that has the same last three digits, for example (3301) here and (1301) for
                // OPENINGEVENTS_ELECTRICALFAIL.
                case ItemKeys.CLOSINGEVENTS_RESTOREELECTRICALFAIL:
                    result = "(3301) - Restauração falha na rede elétrica";
                    break;
                case ItemKeys.CLOSINGEVENTS_RESTOREMAINBATTERYLOWORSHORTCIRCUITED:
                    result = "(3302) - Restauração bateria principal baixa ou em curto-circuito";
                    break;
                case ItemKeys.CLOSINGEVENTS_RESTOREMAINBATTERYMISSINGORINVERTED:
                    result = "(3311) - Restauração bateria principal ausente ou invertida";
                    break;
                case ItemKeys.CLOSINGEVENTS_RESTOREAUXILIAROUTPUTOVERLOAD:
                    result = "(3300) - Restauração sobrecarga na saída auxiliar";
                    break;
                case ItemKeys.CLOSINGEVENTS_RESTORESIRENCUTORSHORTCIRCUIT:
                    result = "(3321) - Restauração corte ou curto-circuito na sirene";
                    break;
                case ItemKeys.CLOSINGEVENTS_RESTOREPHONELINEFAIL:
                    result = "(3351) - Restauração falha na linha telefônica";
                    break;
                case ItemKeys.CLOSINGEVENTS_RESTOREWIRELESSSENSORLOWBATTERY:
                    result = "(3384) - Restauração bateria baixa de sensor sem fio";
                    break;
                case ItemKeys.CLOSINGEVENTS_ACTIVATIONBYCOMPUTERORPHONE:
                    result = "(3407) - Ativação via computador ou telefone";
                    break;
                case ItemKeys.CLOSINGEVENTS_AUTOACTIVATION:
                    result = "(3403) - Auto-ativação";
                    break;
                case ItemKeys.CLOSINGEVENTS_ONEKEYACTIVATION:
                    result = "(3408) - Ativação por uma tecla";
                    break;
                case ItemKeys.CLOSINGEVENTS_FIRERESTORE:
                    result = "(3110) - Restauração de incêndio";
                    break;
                case ItemKeys.CLOSINGEVENTS_SMARTSUPERVISIONRESTORE:
                    result = "(3147) - Restauração da supervisão Smart";
                    break;
                case ItemKeys.CLOSINGEVENTS_PGMDESACTIVATION:
                    result = "(3422) - Desacionamento de PGM";
                    break;
                // DAY_NAME returns "". DAY_AUTOACTVTIME and DAY_AUTODCTVTIME both return
                // "Horário", so only the key, not the text, tells the activation time apart from
                // the deactivation time.
                case ItemKeys.DAY_NAME:
                    result = "";
                    break;
                case ItemKeys.DAY_AUTOACTIVATION:
                    result = "Auto-ativação";
                    break;
                case ItemKeys.DAY_AUTODEACTIVATION:
                    result = "Auto-desativação";
                    break;
                case ItemKeys.DAY_AUTOACTVTIME:
                    result = "Horário";
                    break;
                case ItemKeys.DAY_AUTODCTVTIME:
                    result = "Horário";
                    break;
                // Event field captions end with a colon, except EVENT_ZONEORUSER and the two flag
                // keys, which return "". Because the colon is part of the literal, code that adds
                // its own separator after the caption would show two.
                case ItemKeys.EVENT_ID:
                    result = "Evento:";
                    break;
                case ItemKeys.EVENT_FILLEDEVENT:
                    result = "";
                    break;
                case ItemKeys.EVENT_BLOCKEDEVENT:
                    result = "";
                    break;
                case ItemKeys.EVENT_DATE:
                    result = "Data:";
                    break;
                case ItemKeys.EVENT_TIME:
                    result = "Hora:";
                    break;
                case ItemKeys.EVENT_ZONEORUSER:
                    result = "Zona/usuário";
                    break;
                case ItemKeys.EVENT_PARTITION:
                    result = "Partição:";
                    break;
                case ItemKeys.EVENT_ACCOUNT:
                    result = "Conta:";
                    break;
                case ItemKeys.EVENT_PICTURE_ASSOCIATED:
                    result = "Imagens associadas:";
                    break;
                // FAILS_SENSORSWIRINGSABOTAGE and FAILS_SENSORSWIRINGSABOTAGE_AMT8000 are separate
                // keys with different literals. Choosing which key to pass is what selects the
                // wording; no model check happens here.
                case ItemKeys.FAILS_AUXILIAREXITOVERLOAD:
                    result = "Sobrecarga na saída auxiliar";
                    break;
                case ItemKeys.FAILS_BUSDEVICEPROBLEM:
                    result = "Problemas em dispositivos do barramento";
                    break;
                case ItemKeys.FAILS_SIRENPROBLEM:
                    result = "Problema de sirene";
                    break;
                case ItemKeys.FAILS_PHONELINECUT:
                    result = "Corte da linha telefônica";
                    break;
                case ItemKeys.FAILS_RF_SUPERVISION:
                    result = "Supervisão RF";
                    break;
                case ItemKeys.FAILS_SENSORSWIRINGSABOTAGE:
                    result = "Sabotagem na fiação dos sensores";
                    break;
                case ItemKeys.FAILS_SENSORSWIRINGSABOTAGE_AMT8000:
                    result = "Tamper";
                    break;
                case ItemKeys.FAILS_DONOTGENERATEFAILSHOT:
                    result = "Não gerar disparos por falhas";
                    break;
                // FAILS_SMARTSUPERVISION returns exactly the same caption as
                // GENERAL_ENABLE_SMART_SUPERVISION near the end of the switch, so the two cannot
                // be told apart by their text.
                case ItemKeys.FAILS_SMARTSUPERVISION:
                    result = "Habilitar supervisão smart";
                    break;
                case ItemKeys.FAILS_SIRENINSMARTSUPERVISION:
                    result = "Disparo de sirene na supervisão smart";
                    break;
                // Firmware captions are short nouns. FIRMWARE_MAC returns the acronym as written.
                // LAST_FIRMWARE_VERSION, further down, has its own, longer caption.
                case ItemKeys.FIRMWARE_MODEL:
                    result = "Modelo";
                    break;
                case ItemKeys.FIRMWARE_VERSION:
                    result = "Versão";
                    break;
                case ItemKeys.FIRMWARE_MAC:
                    result = "MAC";
                    break;
                // GENERALCONFIG_ONEKEYACTIVATION returns the description part of
                // CLOSINGEVENTS_ONEKEYACTIVATION without its "(3408) - " prefix.
                // GENERALCONFIG_PROBLEMINDICATIONBYSIREN shares its exact text with
                // OpcaoGeral_VisualizarFalhasNoTeclado.
                case ItemKeys.GENERALCONFIG_PARTITIONING:
                    result = "Particionamento";
                    break;
                case ItemKeys.GENERALCONFIG_ONEKEYACTIVATION:
                    result = "Ativação por uma tecla";
                    break;
                case ItemKeys.GENERALCONFIG_ARMDISARMBEEP:
                    result = "Bip da sirene no arme e desarme";
                    break;
                case ItemKeys.GENERALCONFIG_ACTIVATIONWITHOPENEDZONES:
                    result = "Ativação com zonas abertas";
                    break;
                // The six in this caption is fixed text; this method reads no password-length
                // setting.
                case ItemKeys.GENERALCONFIG_SIXDIGITSPASSWORD:
                    result = "Senha com 6 dígitos";
                    break;
                case ItemKeys.GENERALCONFIG_REMOTECONTROLCLEARMEMORY:
                    result = "Controle remoto limpa memória";
                    break;
                case ItemKeys.GENERALCONFIG_PROBLEMINDICATIONBYSIREN:
                    result = "Indicação de problemas pela sirene";
                    break;
                case ItemKeys.GENERALCONFIG_LOWBATTERYBIPINWIRELESSDEVICES:
                    result = "Sinalização de bateria baixa SF (bip)";
                    break;
                case ItemKeys.GENERALCONFIG_BIP_IN_ACTV_DCTV_BY_XAC:
                    result = "Bip na Atv/Dtv por XAC";
                    break;
                case ItemKeys.GENERALCONFIG_BIP_IN_ACTV_DCTV_BY_XAT:
                    result = "Bip na Atv/Dtv por XAT";
                    break;
                // HOLIDAY_NAME returns the word for holiday rather than "", unlike DAY_NAME above,
                // so the two name keys behave differently when shown as captions.
                case ItemKeys.HOLIDAY_NAME:
                    result = "Feriado";
                    break;
                case ItemKeys.HOLIDAY_DATE:
                    result = "Data";
                    break;
                case ItemKeys.HOLIDAY_ACTIVE:
                    result = "Ativo";
                    break;
                // Keyboard function captions name the key that triggers each action, 0, 2, 5, 8 or
                // Enter, inside the literal. GENERAL_PANIC_SILENT, GENERAL_PANIC_AUDIBLE and
                // GENERAL_PANIC_FIRE near the end repeat the 0, 2 and 8 captions word for word.
                // GENERAL_PANIC_MEDICAL uses different wording for key 5.
                case ItemKeys.KEYBOARDFUNCTIONS_SILENTPANNICBYKEYZERO:
                    result = "Pânico silencioso pela tecla 0";
                    break;
                case ItemKeys.KEYBOARDFUNCTIONS_AUDIBLEPANNICBYKEYTWO:
                    result = "Pânico audível pela tecla 2";
                    break;
                case ItemKeys.KEYBOARDFUNCTIONS_MEDICALPANNICBYKEYFIVE:
                    result = "Pânico médico pela tecla 5";
                    break;
                case ItemKeys.KEYBOARDFUNCTIONS_FIREPANNICBYKEYEIGTH:
                    result = "Pânico de incêndio pela tecla 8";
                    break;
                case ItemKeys.KEYBOARDFUNCTIONS_MAINTENANCESOLICITATION:
                    result = "Pedido de manutenção pela tecla Enter";
                    break;
                case ItemKeys.KEYBOARDFUNCTIONS_DISPLAYLIGHTINGALWAYSON:
                    result = "Iluminação do display LCD sempre ligada";
                    break;
                case ItemKeys.KEYBOARDFUNCTIONS_DISABLEENTRYOREXITTIMEBIP:
                    result = "Desabilitar bip de tempo de entrada ou saída";
                    break;
                // Opening-event captions follow the same "(number) - description" layout as the
                // closing group, and every number here begins with 1. Many pair with a closing
                // caption that has the same last three digits. For example, (1401) here pairs with
                // (3401) for CLOSINGEVENTS_ACTIVATIONBYUSER, and (1130) for OPENINGEVENTS_NA1130
                // pairs with (3130).
                case ItemKeys.OPENINGEVENTS_DEACTIVATIONBYUSER:
                    result = "(1401) - Desativação pelo usuário";
                    break;
                case ItemKeys.OPENINGEVENTS_NA1456:
                    result = "(1456) - N/A";
                    break;
                case ItemKeys.OPENINGEVENTS_NA1130:
                    result = "(1130) - N/A";
                    break;
                case ItemKeys.OPENINGEVENTS_NA1402:
                    result = "(1402) - N/A";
                    break;
                case ItemKeys.OPENINGEVENTS_AUTODESACTIVATION:
                    result = "(1403) - Auto-Desativação";
                    break;
                case ItemKeys.OPENINGEVENTS_NA1408:
                    result = "(1408) - N/A";
                    break;
                // The number 1146 is used twice in this group: by OPENINGEVENTS_NA1146 with N/A
                // and by OPENINGEVENTS_SILENTWARNING with a description. This mirrors the
                // duplicated 3146 in the closing group.
                case ItemKeys.OPENINGEVENTS_NA1146:
                    result = "(1146) - N/A";
                    break;
                case ItemKeys.OPENINGEVENTS_ZONE24HWARNING:
                    result = "(1133) - Disparo de zona 24h";
                    break;
                case ItemKeys.OPENINGEVENTS_SILENTWARNING:
                    result = "(1146) - Disparo silencioso";
                    break;
                case ItemKeys.OPENINGEVENTS_PERIMETERWARNING:
                    result = "(1131) - Disparo perimetral";
                    break;
                case ItemKeys.OPENINGEVENTS_SENSORWIRINGCUT:
                    result = "(1371) - Corte da fiação dos sensores";
                    break;
                case ItemKeys.OPENINGEVENTS_SENSORWIRINGSHORTCIRCUITWARNING:
                    result = "(1372) - Curto-circuito na fiação dos sensores";
                    break;
                case ItemKeys.OPENINGEVENTS_SENSORTAMPER:
                    result = "(1383) - Tamper do sensor";
                    break;
                case ItemKeys.OPENINGEVENTS_KEYBOARDORRECEIVERPROBLEM:
                    result = "(1333) - Problema em teclado ou receptor";
                    break;
                case ItemKeys.OPENINGEVENTS_KEYBOARDTAMPER:
                    result = "(1145) - Tamper do teclado";
                    break;
                // Here 1570 and 1573 carry descriptions. The closing keys with the same last three
                // digits, CLOSINGEVENTS_NA3570 and CLOSINGEVENTS_NA3573, return N/A instead.
                case ItemKeys.OPENINGEVENTS_ZONETEMPORARYANNULMENT:
                    result = "(1570) - Anulação temporária de zona";
                    break;
                case ItemKeys.OPENINGEVENTS_WARNINGANNULMNET:
                    result = "(1573) - Anulação de disparo";
                    break;
                case ItemKeys.OPENINGEVENTS_ELECTRICALFAIL:
                    result = "(1301) - Falha na rede elétrica";
                    break;
                case ItemKeys.OPENINGEVENTS_MAINBATTERYLOWORSHORTCIRCUITED:
                    result = "(1302) - Bateria principal baixa ou em curto-circuito";
                    break;
                case ItemKeys.OPENINGEVENTS_MAINBATTERYMISSINGORINVERTED:
                    result = "(1311) - Bateria principal ausente ou invertida";
                    break;
                case ItemKeys.OPENINGEVENTS_AUXILIAROUTPUTOVERLOAD:
                    result = "(1300) - Sobrecarga na saída auxiliar";
                    break;
                case ItemKeys.OPENINGEVENTS_SIRENCUTORSHORTCIRCUIT:
                    result = "(1321) - Corte ou curto-circuito na sirene";
                    break;
                case ItemKeys.OPENINGEVENTS_PHONELINEFAIL:
                    result = "(1351) - Falha na linha telefônica";
                    break;
                case ItemKeys.OPENINGEVENTS_WIRELESSSENSORLOWBATTERY:
                    result = "(1384) - Bateria baixa de sensor sem fio";
                    break;
                case ItemKeys.OPENINGEVENTS_DEACTIVATIONBYCOMPUTERORPHONE:
                    result = "(1407) - Desativação via computador ou telefone";
                    break;
                // The panic and emergency captions use numbers 1100 and 1120 to 1122, and none of
                // them has a matching closing entry in this switch.
                case ItemKeys.OPENINGEVENTS_MEDICALEMERGENCY:
                    result = "(1100) - Emergência médica";
                    break;
                case ItemKeys.OPENINGEVENTS_COERCIONPASSWORD:
                    result = "(1121) - Senha de coação";
                    break;
                case ItemKeys.OPENINGEVENTS_SILENTPANNIC:
                    result = "(1122) - Pânico silencioso";
                    break;
                case ItemKeys.OPENINGEVENTS_PANNICAUDIBLEORSILENT:
                    result = "(1120) - Pânico audível ou silencioso";
                    break;
                case ItemKeys.OPENINGEVENTS_PROGRAMMINGMODERESET:
                    result = "(1305) - Reset pelo modo de programação";
                    break;
                case ItemKeys.OPENINGEVENTS_PANELPROGRAMMINGCHANGE:
                    result = "(1306) - Alteração da programação do painel";
                    break;
                case ItemKeys.OPENINGEVENTS_EVENTCOMMUNICATIONFAIL:
                    result = "(1354) - Falha ao comunicar evento";
                    break;
                case ItemKeys.OPENINGEVENTS_WRONGPASSWORD:
                    result = "(1461) - Senha incorreta";
                    break;
                // The descriptions of these captions are plain text inside the literal; the
                // download/upload wording is not built from any setting.
                case ItemKeys.OPENINGEVENTS_REMOTEACCESSBYSOFTWARE:
                    result = "(1410) - Acesso remoto pelo software de download/upload";
                    break;
                case ItemKeys.OPENINGEVENTS_DOWNLOADFAIL:
                    result = "(1413) - Falha no download";
                    break;
                case ItemKeys.OPENINGEVENTS_MANUALTEST:
                    result = "(1601) - Teste manual";
                    break;
                case ItemKeys.OPENINGEVENTS_PERIODICALTEST:
                    result = "(1602) - Teste periódico";
                    break;
                case ItemKeys.OPENINGEVENTS_MAINTENCESOLICITATION:
                    result = "(1616) - Solicitação de manutenção";
                    break;
                case ItemKeys.OPENINGEVENTS_EVENTBUFFERRESET:
                    result = "(1621) - Reset do buffer de eventos";
                    break;
                case ItemKeys.OPENINGEVENTS_EVENTLOGFULL:
                    result = "(1624) - Log de eventos cheio";
                    break;
                case ItemKeys.OPENINGEVENTS_DATEHOURRESETED:
                    result = "(1625) - Data e hora foram reiniciadas";
                    break;
                case ItemKeys.OPENINGEVENTS_WARNINGORFIREPANNIC:
                    result = "(1110) - Disparo ou pânico de incêndio";
                    break;
                case ItemKeys.OPENINGEVENTS_SMARTSUPERVISIONFAIL:
                    result = "(1147) - Falha na supervisão Smart";
                    break;
                case ItemKeys.OPENINGEVENTS_PGMACTIVATION:
                    result = "(1422) - Acionamento PGM";
                    break;
                case ItemKeys.OPENINGEVENTS_RINGINGDOORMAN:
                    result = "(1322) - Toque de porteiro";
                    break;
                // Partition keys mirror the account keys: the letters A to D, then 1 to 16, each
                // giving the word Partição followed by the key's suffix. PARTITIONCOMPLETE and
                // PARTITIONPARTIAL sit between the two ranges and return the words for complete
                // and partial instead of a partition name. PARTITIONPARTIAL shares "Parcial" with
                // ZONE_TYPE_PARTIAL.
                case ItemKeys.PARTITIONA:
                    result = "Partição A";
                    break;
                case ItemKeys.PARTITIONB:
                    result = "Partição B";
                    break;
                case ItemKeys.PARTITIONC:
                    result = "Partição C";
                    break;
                case ItemKeys.PARTITIOND:
                    result = "Partição D";
                    break;
                case ItemKeys.PARTITIONCOMPLETE:
                    result = "Completo";
                    break;
                case ItemKeys.PARTITIONPARTIAL:
                    result = "Parcial";
                    break;
                case ItemKeys.PARTITION1:
                    result = "Partição 1";
                    break;
                case ItemKeys.PARTITION2:
                    result = "Partição 2";
                    break;
                case ItemKeys.PARTITION3:
                    result = "Partição 3";
                    break;
                case ItemKeys.PARTITION4:
                    result = "Partição 4";
                    break;
                case ItemKeys.PARTITION5:
                    result = "Partição 5";
                    break;
                case ItemKeys.PARTITION6:
                    result = "Partição 6";
                    break;
                case ItemKeys.PARTITION7:
                    result = "Partição 7";
                    break;
                case ItemKeys.PARTITION8:
                    result = "Partição 8";
                    break;
                case ItemKeys.PARTITION9:
                    result = "Partição 9";
                    break;
                case ItemKeys.PARTITION10:
                    result = "Partição 10";
                    break;
                case ItemKeys.PARTITION11:
                    result = "Partição 11";
                    break;
                case ItemKeys.PARTITION12:
                    result = "Partição 12";
                    break;
                case ItemKeys.PARTITION13:
                    result = "Partição 13";
                    break;
                case ItemKeys.PARTITION14:
                    result = "Partição 14";
                    break;
                case ItemKeys.PARTITION15:
                    result = "Partição 15";
                    break;
                case ItemKeys.PARTITION16:
                    result = "Partição 16";
                    break;
                // The interval caption states its unit, hours. PERIODICALTEST_TIME and
                // PERIODICALTEST_HOURLYTEST both return "Horário", so only the key separates them.
                case ItemKeys.PERIODICALTEST_TIMEINTERVAL:
                    result = "Intervalo de tempo (horas)";
                    break;
                case ItemKeys.PERIODICALTEST_TIME:
                    result = "Horário";
                    break;
                case ItemKeys.PERIODICALTEST_HOURLYTEST:
                    result = "Horário";
                    break;
                case ItemKeys.PERIODICALTEST_TESTBYPHONELINE:
                    result = "Teste periódico por linha telefônica";
                    break;
                // Among the PGM keys, only PGM_NAME, the two day keys, the two time keys and
                // PGM_TIME return text. The other five return "", the same value an unlisted key
                // would give. PGM_TIME_AUTO_ON and PGM_TIME_AUTO_OFF share "Horário", as do
                // several time keys in other groups.
                case ItemKeys.PGM_NAME:
                    result = "PGM";
                    break;
                case ItemKeys.PGM_ACTIVE:
                    result = "";
                    break;
                case ItemKeys.PGM_PASSWORD:
                    result = "";
                    break;
                case ItemKeys.PGM_OPERATIONMODE:
                    result = "";
                    break;
                case ItemKeys.PGM_ACTIVATIONEVENT:
                    result = "";
                    break;
                case ItemKeys.PGM_DAY_AUTO_ON:
                    result = "Ligar";
                    break;
                case ItemKeys.PGM_DAY_AUTO_OFF:
                    result = "Desligar";
                    break;
                case ItemKeys.PGM_TIME_AUTO_ON:
                    result = "Horário";
                    break;
                case ItemKeys.PGM_TIME_AUTO_OFF:
                    result = "Horário";
                    break;
                case ItemKeys.PGM_TIME:
                    result = "Tempo";
                    break;
                case ItemKeys.PGM_PARTITION:
                    result = "";
                    break;
                // Phone slot captions put a '#' before the digit: monitoring 1 to 2 and personal 1
                // to 5. The account and partition captions place the digit straight after the word
                // instead.
                case ItemKeys.PHONE_MONITORING1:
                    result = "Monitoramento #1";
                    break;
                case ItemKeys.PHONE_MONITORING2:
                    result = "Monitoramento #2";
                    break;
                case ItemKeys.PHONE_COMPUTER:
                    result = "Computador";
                    break;
                case ItemKeys.PHONE_PERSONAL1:
                    result = "Pessoal #1";
                    break;
                case ItemKeys.PHONE_PERSONAL2:
                    result = "Pessoal #2";
                    break;
                case ItemKeys.PHONE_PERSONAL3:
                    result = "Pessoal #3";
                    break;
                case ItemKeys.PHONE_PERSONAL4:
                    result = "Pessoal #4";
                    break;
                case ItemKeys.PHONE_PERSONAL5:
                    result = "Pessoal #5";
                    break;
                // SENSORS_MODE returns "", while the siren and phone-line sensor keys above it
                // return full captions.
                case ItemKeys.SENSORS_SIRENCUTSENSOR:
                    result = "Sensor de corte da sirene";
                    break;
                case ItemKeys.SENSORS_SIRENSHORTCIRCUITSENSOR:
                    result = "Sensor de curto-circuito da sirene";
                    break;
                case ItemKeys.SENSORS_PHONELINECUTDETECTION:
                    result = "Detecção de corte de linha";
                    break;
                case ItemKeys.SENSORS_MODE:
                    result = "";
                    break;
                // The three address and port keys return "". SERVER_ACTIVE returns exactly the
                // same sentence as IPMONITORING_ACTIVE further down.
                case ItemKeys.SERVER_IP:
                    result = "";
                    break;
                case ItemKeys.SERVER_DNS:
                    result = "";
                    break;
                case ItemKeys.SERVER_PORT:
                    result = "";
                    break;
                case ItemKeys.SERVER_ACTIVE:
                    result = "Habilitar transmissão e recepção de eventos através deste servidor";
                    break;
                case ItemKeys.SERVER_MODE:
                    result = "Usar endereço DNS";
                    break;
                case ItemKeys.SERVER_GUARDIAN_EVENTS:
                    result = "Habilitar envio de eventos para o Guardian";
                    break;
                // SIMCARD_ACTIVE returns "". The GPRS_CONFIGURATION_SIM_CARD_* keys near the end
                // return the same password, APN and PIN captions as these. Their user key returns
                // "Login" instead of "Usuário".
                case ItemKeys.SIMCARD_ACTIVE:
                    result = "";
                    break;
                case ItemKeys.SIMCARD_USER:
                    result = "Usuário";
                    break;
                case ItemKeys.SIMCARD_PASSWORD:
                    result = "Senha";
                    break;
                case ItemKeys.SIMCARD_APN:
                    result = "APN";
                    break;
                case ItemKeys.SIMCARD_PIN:
                    result = "PIN";
                    break;
                // TIME_CLOCK also returns "Horário", one of the many keys sharing that caption;
                // TIME_DATE shares "Data" with HOLIDAY_DATE.
                case ItemKeys.TIME_CLOCK:
                    result = "Horário";
                    break;
                case ItemKeys.TIME_DATE:
                    result = "Data";
                    break;
                case ItemKeys.TIME_WEEKDAY:
                    result = "Dia da semana";
                    break;
                // Entry timers exist for the letters A to D, for a single unnumbered
                // TIMING_ENTRYTIME and for the numbers 1 to 16. Exit and siren timers each have
                // one unnumbered key plus 1 to 16. Every timing caption names its unit in
                // parentheses: seconds for entry and exit, minutes for the siren. Example:
                // TIMING_SIRENTIME9 gives "Tempo de sirene 9 (minutos)".
                case ItemKeys.TIMING_ENTRYTIMEA:
                    result = "Tempo entrada A (segundos)";
                    break;
                case ItemKeys.TIMING_ENTRYTIMEB:
                    result = "Tempo entrada B (segundos)";
                    break;
                case ItemKeys.TIMING_ENTRYTIMEC:
                    result = "Tempo entrada C (segundos)";
                    break;
                case ItemKeys.TIMING_ENTRYTIMED:
                    result = "Tempo entrada D (segundos)";
                    break;
                // The unnumbered exit caption reads "Tempo de saída" and the numbered ones read
                // "Tempo saída N". Likewise the unnumbered siren caption omits "de" and the
                // numbered ones include it. Any exact text comparison has to use the literal for
                // the specific key.
                case ItemKeys.TIMING_EXITTIME:
                    result = "Tempo de saída (segundos)";
                    break;
                case ItemKeys.TIMING_SIRENTIME:
                    result = "Tempo sirene (minutos)";
                    break;
                case ItemKeys.TIMING_SIRENTIME1:
                    result = "Tempo de sirene 1 (minutos)";
                    break;
                case ItemKeys.TIMING_SIRENTIME2:
                    result = "Tempo de sirene 2 (minutos)";
                    break;
                case ItemKeys.TIMING_SIRENTIME3:
                    result = "Tempo de sirene 3 (minutos)";
                    break;
                case ItemKeys.TIMING_SIRENTIME4:
                    result = "Tempo de sirene 4 (minutos)";
                    break;
                case ItemKeys.TIMING_SIRENTIME5:
                    result = "Tempo de sirene 5 (minutos)";
                    break;
                case ItemKeys.TIMING_SIRENTIME6:
                    result = "Tempo de sirene 6 (minutos)";
                    break;
                case ItemKeys.TIMING_SIRENTIME7:
                    result = "Tempo de sirene 7 (minutos)";
                    break;
                case ItemKeys.TIMING_SIRENTIME8:
                    result = "Tempo de sirene 8 (minutos)";
                    break;
                case ItemKeys.TIMING_SIRENTIME9:
                    result = "Tempo de sirene 9 (minutos)";
                    break;
                case ItemKeys.TIMING_SIRENTIME10:
                    result = "Tempo de sirene 10 (minutos)";
                    break;
                case ItemKeys.TIMING_SIRENTIME11:
                    result = "Tempo de sirene 11 (minutos)";
                    break;
                case ItemKeys.TIMING_SIRENTIME12:
                    result = "Tempo de sirene 12 (minutos)";
                    break;
                case ItemKeys.TIMING_SIRENTIME13:
                    result = "Tempo de sirene 13 (minutos)";
                    break;
                case ItemKeys.TIMING_SIRENTIME14:
                    result = "Tempo de sirene 14 (minutos)";
                    break;
                case ItemKeys.TIMING_SIRENTIME15:
                    result = "Tempo de sirene 15 (minutos)";
                    break;
                case ItemKeys.TIMING_SIRENTIME16:
                    result = "Tempo de sirene 16 (minutos)";
                    break;
                case ItemKeys.TIMING_ENTRYTIME:
                    result = "Tempo entrada (segundos)";
                    break;
                case ItemKeys.TIMING_ENTRYTIME1:
                    result = "Tempo entrada 1 (segundos)";
                    break;
                case ItemKeys.TIMING_ENTRYTIME2:
                    result = "Tempo entrada 2 (segundos)";
                    break;
                case ItemKeys.TIMING_ENTRYTIME3:
                    result = "Tempo entrada 3 (segundos)";
                    break;
                case ItemKeys.TIMING_ENTRYTIME4:
                    result = "Tempo entrada 4 (segundos)";
                    break;
                case ItemKeys.TIMING_ENTRYTIME5:
                    result = "Tempo entrada 5 (segundos)";
                    break;
                case ItemKeys.TIMING_ENTRYTIME6:
                    result = "Tempo entrada 6 (segundos)";
                    break;
                case ItemKeys.TIMING_ENTRYTIME7:
                    result = "Tempo entrada 7 (segundos)";
                    break;
                case ItemKeys.TIMING_ENTRYTIME8:
                    result = "Tempo entrada 8 (segundos)";
                    break;
                case ItemKeys.TIMING_ENTRYTIME9:
                    result = "Tempo entrada 9 (segundos)";
                    break;
                case ItemKeys.TIMING_ENTRYTIME10:
                    result = "Tempo entrada 10 (segundos)";
                    break;
                case ItemKeys.TIMING_ENTRYTIME11:
                    result = "Tempo entrada 11 (segundos)";
                    break;
                case ItemKeys.TIMING_ENTRYTIME12:
                    result = "Tempo entrada 12 (segundos)";
                    break;
                case ItemKeys.TIMING_ENTRYTIME13:
                    result = "Tempo entrada 13 (segundos)";
                    break;
                case ItemKeys.TIMING_ENTRYTIME14:
                    result = "Tempo entrada 14 (segundos)";
                    break;
                case ItemKeys.TIMING_ENTRYTIME15:
                    result = "Tempo entrada 15 (segundos)";
                    break;
                case ItemKeys.TIMING_ENTRYTIME16:
                    result = "Tempo entrada 16 (segundos)";
                    break;
                case ItemKeys.TIMING_EXITTIME1:
                    result = "Tempo saída 1 (segundos)";
                    break;
                case ItemKeys.TIMING_EXITTIME2:
                    result = "Tempo saída 2 (segundos)";
                    break;
                case ItemKeys.TIMING_EXITTIME3:
                    result = "Tempo saída 3 (segundos)";
                    break;
                case ItemKeys.TIMING_EXITTIME4:
                    result = "Tempo saída 4 (segundos)";
                    break;
                case ItemKeys.TIMING_EXITTIME5:
                    result = "Tempo saída 5 (segundos)";
                    break;
                case ItemKeys.TIMING_EXITTIME6:
                    result = "Tempo saída 6 (segundos)";
                    break;
                case ItemKeys.TIMING_EXITTIME7:
                    result = "Tempo saída 7 (segundos)";
                    break;
                case ItemKeys.TIMING_EXITTIME8:
                    result = "Tempo saída 8 (segundos)";
                    break;
                case ItemKeys.TIMING_EXITTIME9:
                    result = "Tempo saída 9 (segundos)";
                    break;
                case ItemKeys.TIMING_EXITTIME10:
                    result = "Tempo saída 10 (segundos)";
                    break;
                case ItemKeys.TIMING_EXITTIME11:
                    result = "Tempo saída 11 (segundos)";
                    break;
                case ItemKeys.TIMING_EXITTIME12:
                    result = "Tempo saída 12 (segundos)";
                    break;
                case ItemKeys.TIMING_EXITTIME13:
                    result = "Tempo saída 13 (segundos)";
                    break;
                case ItemKeys.TIMING_EXITTIME14:
                    result = "Tempo saída 14 (segundos)";
                    break;
                case ItemKeys.TIMING_EXITTIME15:
                    result = "Tempo saída 15 (segundos)";
                    break;
                case ItemKeys.TIMING_EXITTIME16:
                    result = "Tempo saída 16 (segundos)";
                    break;
                // SIRENCURRENTMODE returns "", the same as an unlisted key.
                case ItemKeys.SIRENCURRENTMODE:
                    result = "";
                    break;
                // USER_EXPIRETIME is the only user caption that names a unit, hours.
                // USER_PERMISSION_MEDICAL_PANIC returns "Emergência médica", and
                // USER_PERMISSION_AUDIBLE_PANIC shares "Pânico audível" with
                // OpcaoGeral_PermitirSilenciartempodePanico.
                case ItemKeys.USER_NAME:
                    result = "Nome";
                    break;
                case ItemKeys.USER_PASSWORD:
                    result = "Senha";
                    break;
                case ItemKeys.USER_PERMISSION_TOTAL_ARM:
                    result = "Arme total";
                    break;
                case ItemKeys.USER_PERMISSION_PARTIAL_ARM:
                    result = "Arme parcial";
                    break;
                case ItemKeys.USER_PERMISSION_PGM:
                    result = "Aciona PGM";
                    break;
                case ItemKeys.USER_PERMISSION_AUDIBLE_PANIC:
                    result = "Pânico audível";
                    break;
                case ItemKeys.USER_PERMISSION_SILENT_PANIC:
                    result = "Pânico silencioso";
                    break;
                case ItemKeys.USER_PERMISSION_MEDICAL_PANIC:
                    result = "Emergência médica";
                    break;
                case ItemKeys.USER_TEMPORARYPASSWORD:
                    result = "Senha temporária";
                    break;
                case ItemKeys.USER_EXPIRETIME:
                    result = "Tempo expiração (horas)";
                    break;
                // The user partition-access captions reuse exactly the texts of PARTITIONA to
                // PARTITIOND and PARTITION1 to PARTITION16. The ZONES_PARTITION*LEAGUEENTRY keys
                // reuse the A to D texts as well, so three key families produce identical strings.
                case ItemKeys.USER_ACCESSTOPARTITIONA:
                    result = "Partição A";
                    break;
                case ItemKeys.USER_ACCESSTOPARTITIONB:
                    result = "Partição B";
                    break;
                case ItemKeys.USER_ACCESSTOPARTITIONC:
                    result = "Partição C";
                    break;
                case ItemKeys.USER_ACCESSTOPARTITIOND:
                    result = "Partição D";
                    break;
                // These four user captions are plain nouns or short phrases with no unit or
                // numbering.
                case ItemKeys.USER_ACTIVEONLY:
                    result = "Somente ativa";
                    break;
                case ItemKeys.USER_ACTDEAC:
                    result = "Ativa e desativa";
                    break;
                case ItemKeys.USER_ACCESSTOBYPASS:
                    result = "Bypass";
                    break;
                case ItemKeys.USER_STAY_ARM:
                    result = "Arme Stay";
                    break;
                case ItemKeys.USER_ACCESSTOPARTITION1:
                    result = "Partição 1";
                    break;
                case ItemKeys.USER_ACCESSTOPARTITION2:
                    result = "Partição 2";
                    break;
                case ItemKeys.USER_ACCESSTOPARTITION3:
                    result = "Partição 3";
                    break;
                case ItemKeys.USER_ACCESSTOPARTITION4:
                    result = "Partição 4";
                    break;
                case ItemKeys.USER_ACCESSTOPARTITION5:
                    result = "Partição 5";
                    break;
                case ItemKeys.USER_ACCESSTOPARTITION6:
                    result = "Partição 6";
                    break;
                case ItemKeys.USER_ACCESSTOPARTITION7:
                    result = "Partição 7";
                    break;
                case ItemKeys.USER_ACCESSTOPARTITION8:
                    result = "Partição 8";
                    break;
                case ItemKeys.USER_ACCESSTOPARTITION9:
                    result = "Partição 9";
                    break;
                case ItemKeys.USER_ACCESSTOPARTITION10:
                    result = "Partição 10";
                    break;
                case ItemKeys.USER_ACCESSTOPARTITION11:
                    result = "Partição 11";
                    break;
                case ItemKeys.USER_ACCESSTOPARTITION12:
                    result = "Partição 12";
                    break;
                case ItemKeys.USER_ACCESSTOPARTITION13:
                    result = "Partição 13";
                    break;
                case ItemKeys.USER_ACCESSTOPARTITION14:
                    result = "Partição 14";
                    break;
                case ItemKeys.USER_ACCESSTOPARTITION15:
                    result = "Partição 15";
                    break;
                case ItemKeys.USER_ACCESSTOPARTITION16:
                    result = "Partição 16";
                    break;
                // Voltage captions name the quantity only; no unit appears in the literal.
                case ItemKeys.VOLTAGE_SOURCEVOLTAGE:
                    result = "Tensão da fonte";
                    break;
                case ItemKeys.VOLTAGE_BATTERYVOLTAGE:
                    result = "Tensão da bateria";
                    break;
                // The three wireless device captions differ only in the noun before "do
                // dispositivo".
                case ItemKeys.WIRELESSDEVICE_DEVICECODE:
                    result = "Código do dispositivo";
                    break;
                case ItemKeys.WIRELESSDEVICE_DEVICEID:
                    result = "Id do dispositivo";
                    break;
                case ItemKeys.WIRELESSDEVICE_FUNCTION:
                    result = "Função do dispositivo";
                    break;
                // ZONE_NAME returns "Name" exactly as written, and ZONE_RANGORBYPASS returns "".
                case ItemKeys.ZONE_NAME:
                    result = "Name";
                    break;
                case ItemKeys.ZONE_ACTIVE:
                    result = "Ativa";
                    break;
                case ItemKeys.ZONE_RANGORBYPASS:
                    result = "";
                    break;
                case ItemKeys.ZONE_PARTITION:
                    result = "Partição";
                    break;
                case ItemKeys.ZONE_TYPE:
                    result = "Tipo";
                    break;
                case ItemKeys.ZONE_FAST:
                    result = "Rápida";
                    break;
                // ZONE_SMART and ZONE_TYPE_SMART both return "Inteligente", and ZONE_SILENT and
                // ZONE_TYPE_SILENT both return "Silenciosa". The text alone does not show which of
                // the two key families produced it.
                case ItemKeys.ZONE_SMART:
                    result = "Inteligente";
                    break;
                case ItemKeys.ZONE_SILENT:
                    result = "Silenciosa";
                    break;
                case ItemKeys.ZONE_NA:
                    result = "N/A";
                    break;
                case ItemKeys.ZONE_CHIME:
                    result = "Chime";
                    break;
                case ItemKeys.ZONE_STAY:
                    result = "Stay";
                    break;
                case ItemKeys.ZONE_TYPE_PARTIAL:
                    result = "Parcial";
                    break;
                case ItemKeys.ZONE_TYPE_TEMP:
                    result = "Temporizada";
                    break;
                case ItemKeys.ZONE_TYPE_24HS:
                    result = "24 horas";
                    break;
                case ItemKeys.ZONE_TYPE_SMART:
                    result = "Inteligente";
                    break;
                case ItemKeys.ZONE_TYPE_SILENT:
                    result = "Silenciosa";
                    break;
                case ItemKeys.ZONE_TYPE_ELECTRIC_FENCE:
                    result = "Disparo de cerca";
                    break;
                case ItemKeys.ZONE_TYPE_DOOR:
                    result = "Porteiro";
                    break;
                case ItemKeys.ZONE_TYPE_LEAGUE_ENTRY:
                    result = "Entrada liga";
                    break;
                // ZONES_ZONELEAGUEENTRY's caption states an accepted range, zones 1 to 24 with 0
                // meaning disabled. This method only returns that text; it does not check any
                // value against the range. ZONES_SMARTZONETIME names seconds as its unit.
                case ItemKeys.ZONES_WARNINGSTOCANCELZONE:
                    result = "Número de disparos para cancelar uma zona";
                    break;
                case ItemKeys.ZONES_SMARTZONETIME:
                    result = "Tempo de zona inteligente (segundos)";
                    break;
                case ItemKeys.ZONES_AUTOMATICCANCELLINGBYZONEOPENING:
                    result = "Cancelamento automático por abertura de zona";
                    break;
                case ItemKeys.ZONES_PARTITIONALEAGUEENTRY:
                    result = "Partição A";
                    break;
                case ItemKeys.ZONES_PARTITIONBLEAGUEENTRY:
                    result = "Partição B";
                    break;
                case ItemKeys.ZONES_PARTITIONCLEAGUEENTRY:
                    result = "Partição C";
                    break;
                case ItemKeys.ZONES_PARTITIONDLEAGUEENTRY:
                    result = "Partição D";
                    break;
                case ItemKeys.ZONES_ZONELEAGUEENTRY:
                    result = "Zona (zona de 1 a 24 - 0 para desabilitado)";
                    break;
                case ItemKeys.ZONES_ATVLEAGUEENTRY:
                    result = "Permite ativação";
                    break;
                case ItemKeys.ZONES_DTVLEAGUEENTRY:
                    result = "Permite desativação";
                    break;
                // The AC-failure and phone-line-failure report delays both name minutes in their
                // captions. COMMUNICATION_REPORTAGEMODE and both monitoring-protocol keys return
                // "", and COMMUNICATION_REPORTPHONEFAILTIME sits after them, away from the other
                // report-delay caption.
                case ItemKeys.COMMUNICATION_DTMFSIGNALAMPLITUDE:
                    result = "Amplitude do sinal DTMF enviado";
                    break;
                case ItemKeys.COMMUNICATION_DIALINGATTEMPTSNUMBER:
                    result = "Número de tentativas de discagem";
                    break;
                case ItemKeys.COMMUNICATION_RINGSTOANSWERCALL:
                    result = "Número de toques para atender";
                    break;
                case ItemKeys.COMMUNICATION_REPORTACFAILTIME:
                    result = "Tempo para reportar falha AC (minutos)";
                    break;
                case ItemKeys.COMMUNICATION_CALLBACK:
                    result = "Call back";
                    break;
                case ItemKeys.COMMUNICATION_ELECTRONICSECRETARYOVERLAP:
                    result = "Sobreposição de secretária eletrônica";
                    break;
                case ItemKeys.COMMUNICATION_SMARTPHONECOMMUNICATION:
                    result = "Habilitar comunicação com smartphone (Android e iOS)";
                    break;
                case ItemKeys.COMMUNICATION_REALTIMEREPORT:
                    result = "Reportagem em tempo real";
                    break;
                case ItemKeys.COMMUNICATION_BATTERYVOLTAGEREPORT:
                    result = "Reportar tensão da bateria";
                    break;
                case ItemKeys.COMMUNICATION_DONTREPORTFAILWHENCOMMUNICATEEVENT:
                    result = "Não reportar falha ao comunicar evento";
                    break;
                case ItemKeys.COMMUNICATION_DONTREPORTINCORRECTPASSWORD:
                    result = "Não reportar senha incorreta";
                    break;
                case ItemKeys.COMMUNICATION_REPORTAGEMODE:
                    result = "";
                    break;
                case ItemKeys.COMMUNICATION_MONITORINGPROTOCOL1:
                    result = "";
                    break;
                case ItemKeys.COMMUNICATION_MONITORINGPROTOCOL2:
                    result = "";
                    break;
                case ItemKeys.COMMUNICATION_REPORTPHONEFAILTIME:
                    result = "Tempo para reportar falha linha telefônica (minutos)";
                    break;
                // ETHERNET_DHCP returns "". ETHERNET_LINKTESTPERIOD names minutes, in the same "a
                // cada (minutos)" form as GPRS_GPRSLINKTESTPERIOD below.
                case ItemKeys.ETHERNET_DHCP:
                    result = "";
                    break;
                case ItemKeys.ETHERNET_LOCALIPADDRESS:
                    result = "Endereço de IP local";
                    break;
                case ItemKeys.ETHERNET_SUBNETMASK:
                    result = "Máscara de sub-rede";
                    break;
                case ItemKeys.ETHERNET_GATEWAY:
                    result = "Gateway";
                    break;
                case ItemKeys.ETHERNET_DNSSERVER1:
                    result = "Servidor DNS 1";
                    break;
                case ItemKeys.ETHERNET_DNSSERVER2:
                    result = "Servidor DNS 2";
                    break;
                case ItemKeys.ETHERNET_LINKTESTPERIOD:
                    result = "Transmitir sinal de link ethernet a cada (minutos)";
                    break;
                // Both GPRS timing captions name minutes. The SMS, phone number and event captions
                // below them are short nouns or phrases without units.
                case ItemKeys.GPRS_PRIMARYDNSSERVERADDRESS:
                    result = "Servidor primário";
                    break;
                case ItemKeys.GPRS_SECONDARYDNSSERVERADDRESS:
                    result = "Servidor secundário";
                    break;
                case ItemKeys.GPRS_GPRSLINKTESTPERIOD:
                    result = "Transmitir sinal de link GPRS a cada (minutos)";
                    break;
                case ItemKeys.GPRS_TIMEBETWEENRECONNECTIONS:
                    result = "Em caso de falha na comunicação aguardar (minutos)";
                    break;
                case ItemKeys.GPRS_SENDSMS:
                    result = "Habilitar o envio de SMS";
                    break;
                case ItemKeys.GPRS_RECEIVESMS:
                    result = "Habilitar o recebimento de SMS";
                    break;
                case ItemKeys.GPRS_PHONENUMBER:
                    result = "Número";
                    break;
                case ItemKeys.GPRS_SYSTEMACTIVATION:
                    result = "Ativação do sistema";
                    break;
                case ItemKeys.GPRS_SYSTEMDEACTIVATION:
                    result = "Desativação do sistema";
                    break;
                case ItemKeys.GPRS_DISPARO:
                    result = "Disparo";
                    break;
                case ItemKeys.GPRS_COERCIONPASSWORD:
                    result = "Senha de coação";
                    break;
                // IPMONITORING_COMMUNICATION_PRIORITY returns "". IPMONITORING_ACTIVE shares its
                // full sentence with SERVER_ACTIVE.
                case ItemKeys.IPMONITORING_IP:
                    result = "IP";
                    break;
                case ItemKeys.IPMONITORING_DNS:
                    result = "DNS";
                    break;
                case ItemKeys.IPMONITORING_END:
                    result = "Endereço";
                    break;
                case ItemKeys.IPMONITORING_PORT:
                    result = "Porta";
                    break;
                case ItemKeys.IPMONITORING_ACTIVE:
                    result = "Habilitar transmissão e recepção de eventos através deste servidor";
                    break;
                case ItemKeys.IPMONITORING_COMMUNICATION_PRIORITY:
                    result = "";
                    break;
                // Seven of these captions end in a space: user deactivation, zone restore, zone
                // warning, both tamper/short-circuit keys, keyboard problem closing and bypass.
                // User activation and the other problem captions do not, and
                // EVENTCODES_GENERALCODES returns "". The space is part of the literal, so any
                // concatenation, trim or comparison sees it.
                case ItemKeys.EVENTCODES_USERACTIVATION:
                    result = "Ativação pelo usuário";
                    break;
                case ItemKeys.EVENTCODES_USERDEACTIVATION:
                    result = "Desativação pelo usuário ";
                    break;
                case ItemKeys.EVENTCODES_ZONERESTORE:
                    result = "Restauração zona ";
                    break;
                case ItemKeys.EVENTCODES_ZONEWARNING:
                    result = "Disparo zona ";
                    break;
                case ItemKeys.EVENTCODES_TAMPERORSHORTCIRCUITCLOSING:
                    result = "Fechamento tamper/curto zona ";
                    break;
                case ItemKeys.EVENTCODES_TAMPERORSHORTCIRCUITOPENING:
                    result = "Abertura tamper/curto zona ";
                    break;
                case ItemKeys.EVENTCODES_PROBLEMORKEYBOARDTAMPERCLOSING:
                    result = "Fechamento problema ou tamper teclado ";
                    break;
                case ItemKeys.EVENTCODES_RECEIVERPROBLEMCLOSING:
                    result = "Fechamento problema receptor";
                    break;
                case ItemKeys.EVENTCODES_ELECTRICFENCEPROBLEMCLOSING:
                    result = "Fechamento problema cerca-elétrica";
                    break;
                case ItemKeys.EVENTCODES_PROBLEMORKEYBOARDTAMPEROPENING:
                    result = "Abertura problema ou tamper teclado";
                    break;
                case ItemKeys.EVENTCODES_RECEIVERPROBLEMOPENING:
                    result = "Abertura problema receptor";
                    break;
                case ItemKeys.EVENTCODES_ELECTRICFENCEPROBLEMOPENING:
                    result = "Abertura problema cerca-elétrica";
                    break;
                case ItemKeys.EVENTCODES_BYPASS:
                    result = "Bypass zona ";
                    break;
                case ItemKeys.EVENTCODES_GENERALCODES:
                    result = "";
                    break;
                // From here on, the switch also handles PascalCase and mixed-language member
                // names. Each is matched the same way, with one literal per key.
                case ItemKeys.JumperConfig:
                    result = "Configuração por jumper";
                    break;
                case ItemKeys.ReadZonesTypesConfig:
                    result = "Leitura dos tipos de zona";
                    break;
                case ItemKeys.StayAcConfig:
                    result = "Stay AC";
                    break;
                case ItemKeys.OverHouseConfig:
                    result = "Over house";
                    break;
                case ItemKeys.UnknownEventConfig:
                    result = "Eventos desconhecidos";
                    break;
                case ItemKeys.ExpanderConfig:
                    result = "Expansor";
                    break;
                case ItemKeys.ExpanderUConfig:
                    result = "Expansor U";
                    break;
                case ItemKeys.AutoActivationConfig:
                    result = "Habilitar auto-ativação";
                    break;
                case ItemKeys.AutoDeactivationConfig:
                    result = "Habilitar auto-desativação";
                    break;
                // The function captions repeat the code from the member name, for example S7Config
                // gives "Função S7". The keys handled are S1, S2, S4, S7, S8 (further down) and
                // S9, plus B1. No S3, S5 or S6 key appears in this switch.
                case ItemKeys.S1Config:
                    result = "Função S1";
                    break;
                case ItemKeys.S2Config:
                    result = "Função S2";
                    break;
                case ItemKeys.S4Config:
                    result = "Função S4";
                    break;
                case ItemKeys.S7Config:
                    result = "Função S7";
                    break;
                case ItemKeys.S9Config:
                    result = "Função S9";
                    break;
                case ItemKeys.B1Config:
                    result = "Função B1";
                    break;
                // The three busy-line captions share the same leading words and differ only in the
                // final state word or code.
                case ItemKeys.BusyLineOn:
                    result = "Linha ocupada ligada";
                    break;
                case ItemKeys.BusyLineAbNa:
                    result = "Linha ocupada AB/NA";
                    break;
                case ItemKeys.BusyLineOff:
                    result = "Linha ocupada desligada";
                    break;
                case ItemKeys.PostComAcEvents:
                    result = "Eventos de AC após comunicação";
                    break;
                case ItemKeys.ZoneStayEvents:
                    result = "Eventos de zonas stay";
                    break;
                case ItemKeys.BellOnArm:
                    result = "Sirene na ativação";
                    break;
                case ItemKeys.BellBypassed:
                    result = "Sirene com zona anulada";
                    break;
                case ItemKeys.BellOnTp:
                    result = "Sirene no tamper";
                    break;
                case ItemKeys.HazardHouse:
                    result = "Risco residencial";
                    break;
                case ItemKeys.HazardEmergency:
                    result = "Risco de emergência";
                    break;
                case ItemKeys.HazardAttack:
                    result = "Risco de assalto";
                    break;
                // These failure keys spell the index as a word in the member name and as a digit
                // in the caption. For example, AlarmFailTwo gives "Falha de alarme 2" and
                // PhoneFailThree gives "Falha de telefone 3".
                case ItemKeys.AlarmFailOne:
                    result = "Falha de alarme 1";
                    break;
                case ItemKeys.AlarmFailTwo:
                    result = "Falha de alarme 2";
                    break;
                case ItemKeys.AlarmFailThree:
                    result = "Falha de alarme 3";
                    break;
                case ItemKeys.PhoneFailOne:
                    result = "Falha de telefone 1";
                    break;
                case ItemKeys.PhoneFailTwo:
                    result = "Falha de telefone 2";
                    break;
                case ItemKeys.PhoneFailThree:
                    result = "Falha de telefone 3";
                    break;
                case ItemKeys.IdenContactsIdFail:
                    result = "Falha de identificação Contact ID";
                    break;
                case ItemKeys.IdenCallsIdFail:
                    result = "Falha de identificação de chamadas";
                    break;
                case ItemKeys.DtmfMasterConfig:
                    result = "DTMF mestre";
                    break;
                case ItemKeys.SelectChannelForComplus:
                    result = "Seleção de canal para Complus";
                    break;
                case ItemKeys.PhoneDisableForIdFail:
                    result = "Desabilita telefone na falha de identificação";
                    break;
                case ItemKeys.GENERAL_CONFIG_SMART_OPTION:
                    result = "Sensibilidade do eletrificador";
                    break;
                case ItemKeys.BlockadeDai:
                    result = "Bloqueio DAI";
                    break;
                case ItemKeys.LockSetupIp:
                    result = "Bloqueio de configuração IP";
                    break;
                case ItemKeys.PgmTestComFail:
                    result = "PGM no teste de falha de comunicação";
                    break;
                case ItemKeys.AutoActivationDai:
                    result = "Auto-ativação DAI";
                    break;
                case ItemKeys.S8Config:
                    result = "Função S8";
                    break;
                // The deactivation captions each begin with "Desativação" followed by the means.
                // Several share text with keys in other groups, as noted below.
                case ItemKeys.DeactivationKeyboard:
                    result = "Desativação pelo teclado";
                    break;
                case ItemKeys.DeactivationPassword:
                    result = "Desativação por senha";
                    break;
                case ItemKeys.DeactivationProx:
                    result = "Desativação por proximidade";
                    break;
                case ItemKeys.DeactivationAutomaticScheduled:
                    result = "Desativação automática programada";
                    break;
                case ItemKeys.DeactivationFirstZone:
                    result = "Desativação pela primeira zona";
                    break;
                case ItemKeys.DeactivationQuickKeys:
                    result = "Desativação por teclas rápidas";
                    break;
                case ItemKeys.SentenceDeactivation:
                    result = "Desativação por comando";
                    break;
                case ItemKeys.DeactivationKeySwitchZone:
                    result = "Desativação por zona de chave";
                    break;
                case ItemKeys.AlarmReset:
                    result = "Reset de alarme";
                    break;
                case ItemKeys.SireneOffByChange:
                    result = "Sirene desligada por alteração";
                    break;
                case ItemKeys.SireneOffByPassword:
                    result = "Sirene desligada por senha";
                    break;
                case ItemKeys.SireneOffByKeyboard:
                    result = "Sirene desligada pelo teclado";
                    break;
                case ItemKeys.SireneOff:
                    result = "Sirene desligada";
                    break;
                case ItemKeys.DeactivationByRemote:
                    result = "Desativação por controle remoto";
                    break;
                case ItemKeys.DeactivationByOutOfSchedule:
                    result = "Desativação fora do horário";
                    break;
                case ItemKeys.DeactivationByTechnicalResources:
                    result = "Desativação por recursos técnicos";
                    break;
                // DeactivationByDuress, DeactivationByCoaction and
                // CLOSSING_EVENTS_DISARMING_UNDER_COERCION all return "Desativação sob coação".
                // DeactivationByProgrammedZone and DeactivatedByProgrammedZone both return
                // "Desativação por zona programada".
                case ItemKeys.DeactivationByDuress:
                    result = "Desativação sob coação";
                    break;
                case ItemKeys.DeactivationByRemoteSoftware:
                    result = "Desativação por software remoto";
                    break;
                case ItemKeys.DeactivationByDownload:
                    result = "Desativação por download";
                    break;
                case ItemKeys.DeactivationByExternalWatchdogReset:
                    result = "Desativação por reset do watchdog externo";
                    break;
                case ItemKeys.DeactivationByProgrammedZone:
                    result = "Desativação por zona programada";
                    break;
                case ItemKeys.DeactivationByPgm:
                    result = "Desativação por PGM";
                    break;
                // Members named after a group and a bit position are mapped only to text here.
                // This method reads and tests no bits, so the bit number in the name has no effect
                // on the result.
                case ItemKeys.OpeningEventsGroupThreeBit6:
                    result = "Particionamento por zona";
                    break;
                case ItemKeys.OpeningEventsGroupThreeBit7:
                    result = "Bypass de grupo";
                    break;
                case ItemKeys.DeactivationByMasterPassword:
                    result = "Desativação por senha master";
                    break;
                case ItemKeys.DeactivationByUserPassword:
                    result = "Desativação por senha de usuário";
                    break;
                case ItemKeys.DeactivationByRiddingOfSirene:
                    result = "Desativação por desligamento da sirene";
                    break;
                case ItemKeys.DeactivationByCoercion:
                    result = "Desativação por senha de coação";
                    break;
                case ItemKeys.DeactivationByAppRemote:
                    result = "Desativação pelo aplicativo";
                    break;
                case ItemKeys.OpeningEventsGroupFourBit5:
                    result = "Autoteste remoto";
                    break;
                case ItemKeys.OpeningEventsGroupFourBit6:
                    result = "Ativação remota";
                    break;
                case ItemKeys.OpeningEventsGroupFourBit7:
                    result = "Desativação remota";
                    break;
                // All eight bits of group five, 0 to 7, have a caption. OpeningEventsGroupFiveBit5
                // shares "Ativação com zonas abertas" with
                // GENERALCONFIG_ACTIVATIONWITHOPENEDZONES.
                case ItemKeys.OpeningEventsGroupFiveBit0:
                    result = "Zona com retorno rápido";
                    break;
                case ItemKeys.OpeningEventsGroupFiveBit1:
                    result = "Zona que não força a ativação";
                    break;
                case ItemKeys.OpeningEventsGroupFiveBit2:
                    result = "Tamper de zona sem fio";
                    break;
                case ItemKeys.OpeningEventsGroupFiveBit3:
                    result = "Supervisão de zona sem fio";
                    break;
                case ItemKeys.OpeningEventsGroupFiveBit4:
                    result = "Bateria baixa de zona sem fio";
                    break;
                case ItemKeys.OpeningEventsGroupFiveBit5:
                    result = "Ativação com zonas abertas";
                    break;
                case ItemKeys.OpeningEventsGroupFiveBit6:
                    result = "Download local";
                    break;
                case ItemKeys.OpeningEventsGroupFiveBit7:
                    result = "Download remoto";
                    break;
                case ItemKeys.PartitionDeactivation:
                    result = "Desativação de partição";
                    break;
                case ItemKeys.OPENING_EVENTS_BYPASS_ZONE_BY_PASSWORD:
                    result = "Bypass de zona por senha";
                    break;
                case ItemKeys.OPENING_EVENTS_UNBYPASS_ZONE_BY_PASSWORD:
                    result = "Retirada de bypass de zona por senha";
                    break;
                // The activation captions each begin with "Ativação". The CloseBy* keys further
                // down also return texts beginning with "Ativação", matching this group's style.
                case ItemKeys.ActivationKeyboard:
                    result = "Ativação pelo teclado";
                    break;
                case ItemKeys.ActivationPassword:
                    result = "Ativação por senha";
                    break;
                case ItemKeys.ActivationTag:
                    result = "Ativação por tag";
                    break;
                case ItemKeys.ActivationAutomaticScheduled:
                    result = "Ativação automática programada";
                    break;
                case ItemKeys.ActivationFirstZone:
                    result = "Ativação pela primeira zona";
                    break;
                case ItemKeys.ActivationQuickKeys:
                    result = "Ativação por teclas rápidas";
                    break;
                case ItemKeys.ActivationSentence:
                    result = "Ativação por comando";
                    break;
                case ItemKeys.ActivationWindowsDoors:
                    result = "Ativação com portas e janelas";
                    break;
                case ItemKeys.ActivationSiren:
                    result = "Ativação da sirene";
                    break;
                // DeactivationByChange and PartialActivationByChange sit inside the activation
                // group but return deactivation and partial-activation wording.
                case ItemKeys.DeactivationByChange:
                    result = "Desativação por alteração";
                    break;
                case ItemKeys.PartialActivationByChange:
                    result = "Ativação parcial por alteração";
                    break;
                case ItemKeys.ActivationKeySwitchZone:
                    result = "Ativação por zona de chave";
                    break;
                case ItemKeys.ActivationWhenDoorOpen:
                    result = "Ativação com porta aberta";
                    break;
                case ItemKeys.LowBatteryActivation:
                    result = "Ativação com bateria baixa";
                    break;
                case ItemKeys.DeactivationByCoaction:
                    result = "Desativação sob coação";
                    break;
                case ItemKeys.CloseByMasterPassword:
                    result = "Ativação por senha master";
                    break;
                case ItemKeys.CloseByUserPassword:
                    result = "Ativação por senha de usuário";
                    break;
                case ItemKeys.CloseByDuress:
                    result = "Ativação sob coação";
                    break;
                case ItemKeys.CloseByRemoteSoftware:
                    result = "Ativação por software remoto";
                    break;
                case ItemKeys.CloseByDownload:
                    result = "Ativação por download";
                    break;
                case ItemKeys.ForceActivation:
                    result = "Ativação forçada";
                    break;
                case ItemKeys.ActivationByProgrammedZone:
                    result = "Ativação por zona programada";
                    break;
                case ItemKeys.ActivationByPgm:
                    result = "Ativação por PGM";
                    break;
                case ItemKeys.DeactivatedByProgrammedZone:
                    result = "Desativação por zona programada";
                    break;
                case ItemKeys.ActivationByRemote:
                    result = "Ativação por controle remoto";
                    break;
                // CLOSSING_EVENTS_AUTO_ARMING returns "Auto-ativação", the same text as
                // DAY_AUTOACTIVATION.
                case ItemKeys.CLOSSING_EVENTS_DISARMING_UNDER_COERCION:
                    result = "Desativação sob coação";
                    break;
                case ItemKeys.CLOSSING_EVENTS_AUTO_ARMING:
                    result = "Auto-ativação";
                    break;
                // These captions are fixed literals that share no words with their member names.
                // OpcaoGeral_VisualizarFalhasNoTeclado returns the same text as
                // GENERALCONFIG_PROBLEMINDICATIONBYSIREN.
                case ItemKeys.OpcaoGeral_PermitirSupervisaoComSenha:
                    result = "Detecção de jamming de RF";
                    break;
                case ItemKeys.OpcaoGeral_VisualizarFalhasNoTeclado:
                    result = "Indicação de problemas pela sirene";
                    break;
                case ItemKeys.OpcaoGeral_DispararAlarmeNaFalhaDeCA:
                    result = "Emitir som";
                    break;
                case ItemKeys.OpcaoGeral_EmitirBipNaOcorrenciaDeZonaEmMemoria:
                    result = "Reset por desligamento";
                    break;
                case ItemKeys.OpcaoGeral_SomenteAcessarSenhaMaster:
                    result = "Supervisão de bateria baixa";
                    break;
                case ItemKeys.OpcaoGeral_HabilitarSirenesNosFimdeSetoresDeIncendio:
                    result = "Reset por temporizador";
                    break;
                case ItemKeys.OpcaoGeral_PermitirSilenciartempodePanico:
                    result = "Pânico audível";
                    break;
                case ItemKeys.RelBloqueios_BloqueiosParaControlesRemotosSemSenha:
                    result = "Bloqueio por tempo limite";
                    break;
                case ItemKeys.RelBloqueios_BloqueiosParaCentralSemSenha:
                    result = "Bloqueio temporizado";
                    break;
                case ItemKeys.RelBloqueios_BloqueiosParaTecladosSemSenha:
                    result = "Bloqueio de bypass";
                    break;
                // The failure-sound, battery, siren and message captions are single short phrases
                // with no unit or number.
                case ItemKeys.FailsSound:
                    result = "Som nas falhas";
                    break;
                case ItemKeys.LowBattery:
                    result = "Bateria baixa";
                    break;
                case ItemKeys.WirelessSirenFail:
                    result = "Falha de sirene sem fio";
                    break;
                case ItemKeys.EnableFailMessages:
                    result = "Habilitar mensagens de falha";
                    break;
                case ItemKeys.EnableOjSensors:
                    result = "Habilitar sensores internos";
                    break;
                // The four panic captions each begin with "Pânico" followed by where it comes
                // from.
                case ItemKeys.RelPanico_PanicoPeriferico:
                    result = "Pânico periférico";
                    break;
                case ItemKeys.RelPanico_PanicoNosTeclados:
                    result = "Pânico nos teclados";
                    break;
                case ItemKeys.RelPanico_PanicoRemoto:
                    result = "Pânico remoto";
                    break;
                case ItemKeys.RelPanico_PanicoEmCoacao:
                    result = "Pânico em coação";
                    break;
                // Both configuration-five keys return single short phrases.
                case ItemKeys.General_Config5_Siren_Backlight_CMND_to_0:
                    result = "Habilitar tamper";
                    break;
                case ItemKeys.GeneralConfig5:
                    result = "Sincronismo de horário";
                    break;
                // The password keys return role names without the word for password.
                // USER_PASSWORD, SIMCARD_PASSWORD, WIFI_PASSWORD and
                // GPRS_CONFIGURATION_SIM_CARD_PASSWORD all return the bare word "Senha".
                case ItemKeys.PASSWORD_MASTERPASSWORD:
                    result = "Master";
                    break;
                case ItemKeys.PASSWORD_COERCION:
                    result = "Coação";
                    break;
                case ItemKeys.PASSWORD_INSTALLER:
                    result = "Instalador";
                    break;
                case ItemKeys.PASSWORD_REMOTECONFIGURATION:
                    result = "Configuração remota";
                    break;
                // The sync interval caption names hours as its unit.
                case ItemKeys.PROGRAMMEDACTVDCTV_SYNCINTERVAL:
                    result = "Intervalo sincronismo data e hora (horas)";
                    break;
                // Of the ten ONLINE_* keys, only ONLINE_BATTERYLEVEL returns text; the other nine
                // return "".
                case ItemKeys.ONLINE_ACCOUNT:
                    result = "";
                    break;
                case ItemKeys.ONLINE_ALARMSTATUS:
                    result = "";
                    break;
                case ItemKeys.ONLINE_ISINPANIC:
                    result = "";
                    break;
                case ItemKeys.ONLINE_ISINSILENTPANIC:
                    result = "";
                    break;
                case ItemKeys.ONLINE_LOWBATTERYLEVEL:
                    result = "";
                    break;
                case ItemKeys.ONLINE_MIDLEBATTERYLEVEL:
                    result = "";
                    break;
                case ItemKeys.ONLINE_FULLBATTERYLEVEL:
                    result = "";
                    break;
                case ItemKeys.ONLINE_BATTERYLEVEL:
                    result = "Nível da bateria";
                    break;
                case ItemKeys.ONLINE_USINGBATTERY:
                    result = "";
                    break;
                case ItemKeys.ONLINE_PROBLEM:
                    result = "";
                    break;
                // EXTRA_AUX_OUTPUT_CUT_DETECTION is the last of the thirty-two listed keys that
                // return "".
                case ItemKeys.EXTRA_AUX_OUTPUT_CUT_DETECTION:
                    result = "";
                    break;
                // Every ADD_* caption ends in a space. ADD_CONTROL, ADD_PANIC, ADD_SILENT_PANIC,
                // ADD_FIRE, ADD_MEDICAL_EMERGENCY and the three ADD_CONTROL_* keys all return the
                // same "Usuário ". The text therefore does not reveal which of those eight keys
                // produced it.
                case ItemKeys.ADD_CONTROL:
                    result = "Usuário ";
                    break;
                case ItemKeys.ADD_SENSOR:
                    result = "Sensor ";
                    break;
                case ItemKeys.ADD_PANIC:
                    result = "Usuário ";
                    break;
                case ItemKeys.ADD_SILENT_PANIC:
                    result = "Usuário ";
                    break;
                case ItemKeys.ADD_FIRE:
                    result = "Usuário ";
                    break;
                case ItemKeys.ADD_MEDICAL_EMERGENCY:
                    result = "Usuário ";
                    break;
                case ItemKeys.ADD_PGM:
                    result = "PGM ";
                    break;
                case ItemKeys.ADD_KEYBOARD:
                    result = "Teclado ";
                    break;
                case ItemKeys.ADD_SIREN:
                    result = "Sirene ";
                    break;
                case ItemKeys.ADD_REPEATER:
                    result = "Repetidor ";
                    break;
                case ItemKeys.ADD_CONTROL_FULL_ACTIVATION:
                    result = "Usuário ";
                    break;
                case ItemKeys.ADD_CONTROL_PARTIAL_ACTIVATION:
                    result = "Usuário ";
                    break;
                case ItemKeys.ADD_CONTROL_PGM_24_NET:
                    result = "Usuário ";
                    break;
                // Every SENSOR_* caption ends in a space, as does the caption for sensor1_Tamper
                // further down. Any trim or equality check against these strings must include that
                // space.
                case ItemKeys.SENSOR_SENSITIVITY:
                    result = "Sensibilidade ";
                    break;
                case ItemKeys.SENSOR_LED:
                    result = "LED ";
                    break;
                case ItemKeys.SENSOR_OPERATION_MODE:
                    result = "Modo de operação ";
                    break;
                case ItemKeys.SENSOR_LEVEL_BATTERY:
                    result = "Nível bateria ";
                    break;
                case ItemKeys.SENSOR_ROUTE_COMUNICATION:
                    result = "Rota de comunicação ";
                    break;
                case ItemKeys.SENSOR_LEVEL_SINAL:
                    result = "Nível do sinal ";
                    break;
                // GENERAL_PANIC_SILENT, GENERAL_PANIC_AUDIBLE and GENERAL_PANIC_FIRE return the
                // same literals as the matching KEYBOARDFUNCTIONS_* keys. GENERAL_PANIC_MEDICAL
                // returns "Emergência médica pela tecla 5", which differs from
                // KEYBOARDFUNCTIONS_MEDICALPANNICBYKEYFIVE.
                case ItemKeys.GENERAL_PANIC_SILENT:
                    result = "Pânico silencioso pela tecla 0";
                    break;
                case ItemKeys.GENERAL_PANIC_AUDIBLE:
                    result = "Pânico audível pela tecla 2";
                    break;
                case ItemKeys.GENERAL_PANIC_MEDICAL:
                    result = "Emergência médica pela tecla 5";
                    break;
                case ItemKeys.GENERAL_PANIC_FIRE:
                    result = "Pânico de incêndio pela tecla 8";
                    break;
                // WIFI_SSID and WIFI_SSID_FOUND both return "Nome da rede", and WIFI_PASSWORD
                // returns "Senha".
                case ItemKeys.WIFI_SSID:
                    result = "Nome da rede";
                    break;
                case ItemKeys.WIFI_PASSWORD:
                    result = "Senha";
                    break;
                case ItemKeys.WIFI_SECURITY_TYPE:
                    result = "Habilitar / Desativar";
                    break;
                case ItemKeys.WIFI_SSID_FOUND:
                    result = "Nome da rede";
                    break;
                // This returns exactly the same caption as FAILS_SMARTSUPERVISION.
                case ItemKeys.GENERAL_ENABLE_SMART_SUPERVISION:
                    result = "Habilitar supervisão smart";
                    break;
                case ItemKeys.GENERAL_MODULATION_OOK_FSK:
                    result = "Modulação";
                    break;
                case ItemKeys.GENERAL_ENABLE_LEARN_KEYS:
                    result = "Habilitar tecla aprender";
                    break;
                // The bus device keys return a fixed model text followed by the slot number 1 to 4
                // from the member name. The model text is literal, so showing a different model
                // means changing these strings.
                case ItemKeys.DEVICE_BUS_AB_XAT1:
                    result = "XAT 4000 LCD 1";
                    break;
                case ItemKeys.DEVICE_BUS_AB_XAT2:
                    result = "XAT 4000 LCD 2";
                    break;
                case ItemKeys.DEVICE_BUS_AB_XAT3:
                    result = "XAT 4000 LCD 3";
                    break;
                case ItemKeys.DEVICE_BUS_AB_XAT4:
                    result = "XAT 4000 LCD 4";
                    break;
                case ItemKeys.DEVICE_BUS_AB_XAR1:
                    result = "XAR 4000 Smart 1";
                    break;
                case ItemKeys.DEVICE_BUS_AB_XAR2:
                    result = "XAR 4000 Smart 2";
                    break;
                case ItemKeys.DEVICE_BUS_AB_XAR3:
                    result = "XAR 4000 Smart 3";
                    break;
                case ItemKeys.DEVICE_BUS_AB_XAR4:
                    result = "XAR 4000 Smart 4";
                    break;
                case ItemKeys.GENERAL_PHONE_PROFILE:
                    result = "Perfil linha telefônica";
                    break;
                // The eight block keys give "Bloco" followed by the number from the member name, 1
                // to 8.
                case ItemKeys.ZONES_PGM_BLOCK_1:
                    result = "Bloco 1";
                    break;
                case ItemKeys.ZONES_PGM_BLOCK_2:
                    result = "Bloco 2";
                    break;
                case ItemKeys.ZONES_PGM_BLOCK_3:
                    result = "Bloco 3";
                    break;
                case ItemKeys.ZONES_PGM_BLOCK_4:
                    result = "Bloco 4";
                    break;
                case ItemKeys.ZONES_PGM_BLOCK_5:
                    result = "Bloco 5";
                    break;
                case ItemKeys.ZONES_PGM_BLOCK_6:
                    result = "Bloco 6";
                    break;
                case ItemKeys.ZONES_PGM_BLOCK_7:
                    result = "Bloco 7";
                    break;
                case ItemKeys.ZONES_PGM_BLOCK_8:
                    result = "Bloco 8";
                    break;
                // The user PGM keys run from 1 to 19, each giving "PGM" and the number.
                // PasswordCancelsLoadAndTelephone, further down, returns "PGM 4", the same text as
                // USER_PGM_4.
                case ItemKeys.USER_PGM_1:
                    result = "PGM 1";
                    break;
                case ItemKeys.USER_PGM_2:
                    result = "PGM 2";
                    break;
                case ItemKeys.USER_PGM_3:
                    result = "PGM 3";
                    break;
                case ItemKeys.USER_PGM_4:
                    result = "PGM 4";
                    break;
                case ItemKeys.USER_PGM_5:
                    result = "PGM 5";
                    break;
                case ItemKeys.USER_PGM_6:
                    result = "PGM 6";
                    break;
                case ItemKeys.USER_PGM_7:
                    result = "PGM 7";
                    break;
                case ItemKeys.USER_PGM_8:
                    result = "PGM 8";
                    break;
                case ItemKeys.USER_PGM_9:
                    result = "PGM 9";
                    break;
                case ItemKeys.USER_PGM_10:
                    result = "PGM 10";
                    break;
                case ItemKeys.USER_PGM_11:
                    result = "PGM 11";
                    break;
                case ItemKeys.USER_PGM_12:
                    result = "PGM 12";
                    break;
                case ItemKeys.USER_PGM_13:
                    result = "PGM 13";
                    break;
                case ItemKeys.USER_PGM_14:
                    result = "PGM 14";
                    break;
                case ItemKeys.USER_PGM_15:
                    result = "PGM 15";
                    break;
                case ItemKeys.USER_PGM_16:
                    result = "PGM 16";
                    break;
                case ItemKeys.USER_PGM_17:
                    result = "PGM 17";
                    break;
                case ItemKeys.USER_PGM_18:
                    result = "PGM 18";
                    break;
                case ItemKeys.USER_PGM_19:
                    result = "PGM 19";
                    break;
                // The summer-time caption is phrased as a question and keeps its question mark in
                // the literal.
                case ItemKeys.TIMEZONE:
                    result = "Fuso horário";
                    break;
                case ItemKeys.SUMMERTIME:
                    result = "Esta no horário de verão?";
                    break;
                case ItemKeys.LAST_FIRMWARE_VERSION:
                    result = "Última versão disponível";
                    break;
                // The three button captions differ only in the digit, 1 to 3, taken from the
                // member name.
                case ItemKeys.CONTROL_BUTTON_1_FUNCTION:
                    result = "Função do botão 1";
                    break;
                case ItemKeys.CONTROL_BUTTON_2_FUNCTION:
                    result = "Função do botão 2";
                    break;
                case ItemKeys.CONTROL_BUTTON_3_FUNCTION:
                    result = "Função do botão 3";
                    break;
                case ItemKeys.RF_CHANNEL:
                    result = "Canal RF";
                    break;
                case ItemKeys.KEYPAD_PARTITION:
                    result = "Partição do telclado";
                    break;
                case ItemKeys.PANIC_KEY_FUNCTION:
                    result = "Função da tecla pânico";
                    break;
                case ItemKeys.SIREN_PARTITION:
                    result = "Partição da sirene";
                    break;
                // This key returns a whole explanatory sentence beginning with an asterisk rather
                // than a short caption. The sentence comes back as one unbroken string, so any
                // line breaking is left to whatever displays it.
                case ItemKeys.ALERT_PANIC_ANM24NET:
                    result = "* Nota: Para aplicativo, usuário com permissão de Pânico Audível também possui para Pânico Silencioso.";
                    break;
                case ItemKeys.ENABLE_MODE_TEST_SENSOR_AMT8000:
                    result = "Habilitar Modo Teste dos Sensores";
                    break;
                case ItemKeys.INFO_SENSOR_AMT8000:
                    result = "Informações sensor";
                    break;
                case ItemKeys.REMOTEACCESS_ENABLEPROGRAMAUTOMATION:
                    result = "Habilitar programação remota";
                    break;
                case ItemKeys.REMOTEACCESS_ENABLEEXECUTEPGMFUNCTIONS:
                    result = "Habilitar acionamento de PGM remoto";
                    break;
                case ItemKeys.PERIODICALTEST_ALLOWINGZONEON:
                    result = "Teste periódico com zona disparada";
                    break;
                case ItemKeys.COMUNICATION_PULSEPRIORITYLINE1:
                    result = "Discagem por pulso no telefone 1";
                    break;
                case ItemKeys.COMUNICATION_PULSEPRIORITYLINE2:
                    result = "Discagem por pulso no telefone 2";
                    break;
                case ItemKeys.COMUNICATION_PULSEPRIORITYLINE3:
                    result = "Discagem por pulso no telefone 3";
                    break;
                case ItemKeys.COMUNICATION_PULSEPRIORITYLINE4:
                    result = "Discagem por pulso no telefone 4";
                    break;
                // These communicator captions start with the verb for report or enable; none of
                // them carries a unit.
                case ItemKeys.COMMUNICATOR_GENERAL_INTRUSION:
                    result = "Reportar eventos de intrusão";
                    break;
                case ItemKeys.COMMUNICATOR_GENERAL_NEW_PROGRAM_ENTRY:
                    result = "Reportar entrada no modo de programação";
                    break;
                case ItemKeys.COMMUNICATOR_GENERAL_NEW_EXIT_PROGRAM:
                    result = "Reportar saída do modo de programação";
                    break;
                case ItemKeys.COMMUNICATOR_PERIODICAL_TEST_ENABLE:
                    result = "Habilitar teste periódico";
                    break;
                // IP_MONITORING_TEST_SERVER returns the same text as Habilitacao, and
                // IP_MONITORING_BROADBAND the same as HabilitacaoGprs. Only the key tells each
                // pair apart.
                case ItemKeys.Habilitacao:
                    result = "Habilitar envio de eventos por Ethernet";
                    break;
                case ItemKeys.HabilitacaoGprs:
                    result = "Habilitar envio de eventos por GPRS";
                    break;
                case ItemKeys.Habilitacao3G:
                    result = "Habilitar envio de eventos por 3G";
                    break;
                case ItemKeys.IP_MONITORING_TEST_SERVER:
                    result = "Habilitar envio de eventos por Ethernet";
                    break;
                case ItemKeys.IP_MONITORING_BROADBAND:
                    result = "Habilitar envio de eventos por GPRS";
                    break;
                case ItemKeys.GPRS_CONFIGURATION_SIM_CARD_LOGIN:
                    result = "Login";
                    break;
                case ItemKeys.GPRS_CONFIGURATION_SIM_CARD_PASSWORD:
                    result = "Senha";
                    break;
                case ItemKeys.GPRS_CONFIGURATION_SIM_CARD_APN:
                    result = "APN";
                    break;
                case ItemKeys.GPRS_CONFIGURATION_SIM_CARD_PIN:
                    result = "PIN";
                    break;
                case ItemKeys.HabilitaSmsGprsSistema:
                    result = "Problemas no sistema";
                    break;
                // The four SMS_CONFIGURATION_* keys return "Celular 1" to "Celular 4" in the order
                // they appear here. The digit is written into each literal and is not derived from
                // the member name.
                case ItemKeys.SMS_CONFIGURATION_ACTIVATE_SSL:
                    result = "Celular 1";
                    break;
                case ItemKeys.SMS_CONFIGURATION_ACTIVATE_SUPERVISION:
                    result = "Celular 2";
                    break;
                case ItemKeys.SMS_CONFIGURATION_ACTIVATE_AUTO_TEST:
                    result = "Celular 3";
                    break;
                case ItemKeys.SMS_CONFIGURATION_ACTIVATE_MONITORING:
                    result = "Celular 4";
                    break;
                case ItemKeys.UserNecessaryPassword:
                    result = "Senha desnecessária";
                    break;
                case ItemKeys.sensor1_Tamper:
                    result = "Status bateria ";
                    break;
                case ItemKeys.USER_INFO_INTERNAL_SIREN:
                    result = "Sirene interna";
                    break;
                case ItemKeys.PasswordCancelsLoadAndTelephone:
                    result = "PGM 4";
                    break;
                // EventUserId ends with a colon, like the EVENT_* captions near the top.
                case ItemKeys.EventUserId:
                    result = "Usuário:";
                    break;
            }

            // Single exit point: the value is whatever the matched section assigned, or the
            // initial empty string when no section matched. An empty result cannot tell a caller
            // whether a key is unlisted or one of the thirty-two listed keys that map to "" on
            // purpose.
            return result;
        }        
    }
}
